using System;
using UnityEngine;

/*
 * Put on a rope link: points to the object that owns the Rope component.
 */
[System.Serializable]
[AddComponentMenu("Black Fox/Game/Index Rope")]
public class IndexRope : MonoBehaviour {
	public GameObject indexRope;
}
