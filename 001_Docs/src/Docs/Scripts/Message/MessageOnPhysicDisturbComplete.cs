/*
 * Sends target on "physics" to _OnPhysicDisturbComplete handlers when constructed.
 */
using UnityEngine;

public class MessageOnPhysicDisturbComplete : Message {
	public GameObject target;
	
	public MessageOnPhysicDisturbComplete(GameObject target) {
		this.target = target;
		InitMessage("physics");
	}
}
