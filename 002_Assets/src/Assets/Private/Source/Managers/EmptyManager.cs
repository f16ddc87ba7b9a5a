/*
 * Awake frees unreferenced assets; Start then either leaves the start level for the menu screen or
 * additively loads AppManager's target scene.
 */
using System;
using UnityEngine;

[Serializable]
public class EmptyManager : MonoBehaviour
{
	public EmptyManager()
	{
	}

	public virtual void Awake()
	{
		D.Log("[EmptyManager] instantiate");
		Resources.UnloadUnusedAssets();
	}

	public virtual void Start()
	{
		if (Helpers.IsLevel("start"))
        {
            Application.LoadLevel("Menu_Screen");
        }
        else
        {
            this.LoadScene(AppManager.GetTargetLoadScene());
        }
	}

	public virtual void LoadScene(string levelName)
	{
		// Additive, so the current scene and this manager stay loaded.
		Application.LoadLevelAdditive(levelName);
	}
}
