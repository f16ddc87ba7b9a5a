/*
 * Sends fox and score on "hunt" to _OnTriggerZoneEnter handlers.
 */
using UnityEngine;

public class MessageOnTriggerZoneEnter : Message {
	public GameObject fox;
	public float score;
	
	public MessageOnTriggerZoneEnter(GameObject fox, float score) {
		this.fox = fox;
		this.score = score;
		InitMessage("hunt");
	}
}
