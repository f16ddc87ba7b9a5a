/*
 * On non-HD displays, swaps the renderer's shared material for a copy using the SD texture. The
 * copy is created in Awake and destroyed when the component is destroyed.
 */
using System;
using UnityEngine;

/*
 * Script для подмены текстуры для оптимизации при выводе на SD монитор
 */
[AddComponentMenu("Black Fox/Game/Texture Handler")]
[Serializable]
public class TextureHandler : MonoBehaviour
{
	public Texture2D textureSD;
	private Renderer thisRenderer;
    private Material clonedMaterial;

    #region Mono
    public virtual void Awake()
    {
        thisRenderer = renderer;
        // The copy is made even on HD, so OnDestroy always has its own material to destroy.
        clonedMaterial = new Material(thisRenderer.sharedMaterial);

        if (Helpers.IsHD())
            return;

        if (textureSD)
        {
            clonedMaterial.mainTexture = textureSD;
            thisRenderer.sharedMaterial = clonedMaterial;
        }
    }

    public virtual void OnDestroy()
    {
        Destroy(clonedMaterial);
    }
    #endregion
}
