/*
 * Destroys its own game object liveTime seconds after Start. A zero liveTime removes it at the end
 * of that frame.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Utils/Destroy Object")]

[Serializable]
public class DestroyObject : MonoBehaviour {
	public float liveTime;
		
	public virtual void Start() {
		UnityEngine.Object.Destroy(gameObject, liveTime);
	}
}
