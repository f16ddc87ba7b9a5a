using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// Small static tools the managers and screens share (not the tutorial interpreter Helper).
public static class Helpers
{
	// Raised with the captured picture when a screenshot has been taken (SharePlugin listens).
	public static event Action<Texture2D> ScreenshotCapturedEvent;

	// Instantiates the prefab at Resources path `name`; the clone keeps the prefab's name, so GameObject.Find(name) finds it.
	public static GameObject InstantiateFromResources(string name)
	{
		UnityEngine.Object prefab = Resources.Load(name);
		if (prefab == null)
		{
			Debug.LogError("[Helpers] no prefab in Resources: " + name);
			return null;
		}
		// The cast throws if the resource at `name` is not a GameObject.
		GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
		// "UI/Popup" gives "Popup"; a name without '/' is kept whole, since LastIndexOf returns
		// -1.
		go.name = name.Substring(name.LastIndexOf('/') + 1);
		return go;
	}

	public static GameObject CreateGameObject(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type component in components)
			go.AddComponent(component);
		return go;
	}

	// True when the loaded scene is one of `names`, ignoring case ("menu_screen" is the scene "Menu_Screen").
	public static bool IsLevel(params string[] names)
	{
		// With no names given, the result is false.
		string level = Application.loadedLevelName;
		foreach (string name in names)
			if (string.Equals(level, name, StringComparison.OrdinalIgnoreCase))
				return true;
		return false;
	}

	public static bool IsHD()
	{
		// With a 640-pixel short side, 1136x640 counts as HD.
		return IsHD(640);
	}

	// True when the screen's short side has at least `minHeight` pixels.
	public static bool IsHD(int minHeight)
	{
		return Mathf.Min(Screen.width, Screen.height) >= minHeight;
	}

	// Selects the quality level named `levelName` in the project's quality settings ("Normal", "Low").
	public static void SetQuality(string levelName)
	{
		string[] names = QualitySettings.names;
		for (int i = 0; i < names.Length; i++)
			if (names[i] == levelName)
			{
				QualitySettings.SetQualityLevel(i, true);
				return;
			}
		Debug.LogWarning("[Helpers] no quality level " + levelName);
	}

	// An iOS device with a 4:3 screen is an iPad.
	public static bool IsiPad()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer) return false;
		float aspect = (float)Mathf.Max(Screen.width, Screen.height) / Mathf.Min(Screen.width, Screen.height);
		// 1024x768 gives 1.333 and passes; a 16:10 screen gives 1.6 and fails.
		return Mathf.Abs(aspect - 4f / 3f) < 0.01f;
	}

	// Waits `seconds` of real time, so it also ends while the game is paused (timeScale 0).
	public static IEnumerator PauseForSeconds(float seconds)
	{
		// With 0 or negative seconds, the coroutine ends without waiting a frame.
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
			yield return null;
	}

	public static void PlayVideo(string path, Color background)
	{
		Handheld.PlayFullScreenMovie(path, background);
	}

	// Removes null and destroyed entries from `list` and returns it.
	public static List<T> Clean<T>(List<T> list)
	{
		list.RemoveAll(item =>
		{
			object o = item;
			UnityEngine.Object uo = o as UnityEngine.Object;
			// A destroyed Unity object reports == null only through its own operator. The cast to
			// object stops live non-Unity items from being removed.
			return o == null || ((object)uo != null && uo == null);
		});
		return list;
	}

	// The direct children of `parent`.
	public static Transform[] GetChildren(Transform parent)
	{
		// A null parent throws here.
		Transform[] children = new Transform[parent.childCount];
		for (int i = 0; i < children.Length; i++)
			children[i] = parent.GetChild(i);
		return children;
	}

	public static Vector3 GestureDirectionToVector3(FingerGestures.SwipeDirection direction)
	{
		switch (direction)
		{
			case FingerGestures.SwipeDirection.Left: return Vector3.left;
			case FingerGestures.SwipeDirection.Right: return Vector3.right;
			case FingerGestures.SwipeDirection.Up: return Vector3.up;
			case FingerGestures.SwipeDirection.Down: return Vector3.down;
		}
		// Any other direction maps to zero.
		return Vector3.zero;
	}
}
