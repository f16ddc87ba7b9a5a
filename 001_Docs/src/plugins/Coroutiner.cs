using System.Collections;
using UnityEngine;

// Runs coroutines for code that is no MonoBehaviour, on a hidden object kept across scene loads.
public static class Coroutiner
{
	static CoroutinerHost _host;

	public static Coroutine StartCoroutine(IEnumerator routine)
	{
		// The host is created on first use. If its object is destroyed, Unity's null check makes
		// the next call build a new one.
		if (_host == null)
		{
			GameObject go = new GameObject("_Coroutiner");
			Object.DontDestroyOnLoad(go);
			_host = go.AddComponent<CoroutinerHost>();
		}
		return _host.StartCoroutine(routine);
	}

	class CoroutinerHost : MonoBehaviour
	{
	}
}
