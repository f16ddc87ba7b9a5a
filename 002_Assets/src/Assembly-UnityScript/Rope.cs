using System;
using UnityEngine;

/*
 * Rope (tether) between an object and a balloon (Fly).
 * CuttingFace cuts it; the balloon floats away once isDisconect is true.
 */
[System.Serializable]
[AddComponentMenu("Black Fox/Game/Rope")]
public class Rope : MonoBehaviour {
	[HideInInspector]
	public bool isDisconect;

	// What hangs on the rope (the balloon's body) and the rope's length from this anchor.
	public Rigidbody hanging;
	public float length;

	public virtual void Disconect() {
		isDisconect = true;
	}

	// Until cut, the rope holds what hangs on it within its length.
	public virtual void FixedUpdate() {
		if (isDisconect || hanging == null) return;
		Vector3 away = hanging.position - transform.position;
		if (away.magnitude <= length) return;
		hanging.position = transform.position + away.normalized * length;
		hanging.velocity -= away.normalized * Mathf.Max(0f, Vector3.Dot(hanging.velocity, away.normalized));
	}
}
