/*
 * Scrolls the renderer's main texture horizontally over time, and the alpha texture in step if one
 * is assigned.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Utils/UV Scroller")]

[Serializable]
public class UVScroller : MonoBehaviour {
    public UVScroller() {
		scrollSpeedX = 1;
    }
	
	public virtual void Awake() {
		thisRenderer = GetComponent<Renderer>();
	}
	
	public virtual void Update() {
		var scrollPosX = Time.time * scrollSpeedX;
		
		// An offset of 1 is one full texture width, so a scrollSpeedX of 1 wraps once every 10
		// seconds.
		thisRenderer.material.SetTextureOffset("_MainTex", new Vector2(scrollPosX/10, 0));
		if(thisRenderer.material.GetTexture("_AlphaTex") != null)
			thisRenderer.material.SetTextureOffset("_AlphaTex", new Vector2(scrollPosX/10, 0));
	}
	
	public float scrollSpeedX;
	Renderer thisRenderer;
}
