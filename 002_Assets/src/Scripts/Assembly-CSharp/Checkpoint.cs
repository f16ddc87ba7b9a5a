/*
 * Whenever an object tagged "Prey" enters this trigger, a MessageOnCheckpointEnter carrying that
 * object is created.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Checkpoint")]

[Serializable]
public class Checkpoint : MonoBehaviour {
	public virtual void OnTriggerEnter (Collider collider) {
		GameObject gameObject=collider.gameObject;
		
		if(gameObject.tag == "Prey") {
			new MessageOnCheckpointEnter(gameObject);
		}
	}
}
