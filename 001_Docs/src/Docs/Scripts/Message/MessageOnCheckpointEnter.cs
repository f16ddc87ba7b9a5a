/*
 * Sends prey on "hunt" to _OnCheckpointEnter; hunter stays null.
 */
using UnityEngine;

public class MessageOnCheckpointEnter : Message {
	public GameObject prey;
	public GameObject hunter;
	
	public MessageOnCheckpointEnter(GameObject prey) {
		this.prey = prey;
		InitMessage("hunt");
	}
}
