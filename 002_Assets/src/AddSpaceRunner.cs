/*
 * Shifts this object along x once, on Awake, by a random amount between spaceMin and spaceMax,
 * leaving y and z unchanged.
 */
using UnityEngine;

[System.Serializable]
public class AddSpaceRunner : MonoBehaviour {
	
	public float spaceMin;
	public float spaceMax;
	
	void Awake () {
		transform.position = new Vector3(transform.position.x + UnityEngine.Random.Range(spaceMin,spaceMax),
		                                 transform.position.y,
		                                 transform.position.z);
	}
	
}
