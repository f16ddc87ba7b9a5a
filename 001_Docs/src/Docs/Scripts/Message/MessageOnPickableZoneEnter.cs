/*
 * Wraps one prey object in a message initialised with the "hunt" label.
 */
using UnityEngine;

public class MessageOnPickableZoneEnter : Message {
	public GameObject prey;
	
	public MessageOnPickableZoneEnter(GameObject prey) {
		this.prey = prey;
		InitMessage("hunt");
	}
}
