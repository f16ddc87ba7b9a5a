/*
 * Wraps one prey object in a message initialised with the "hunt" label.
 */
using UnityEngine;

public class MessageOnPickableZoneExit : Message {
	public GameObject prey;
	
	public MessageOnPickableZoneExit(GameObject prey) {
		this.prey = prey;
		InitMessage("hunt");
	}
}
