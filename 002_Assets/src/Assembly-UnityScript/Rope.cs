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

	public virtual void Disconect() {
		isDisconect = true;
	}
}
