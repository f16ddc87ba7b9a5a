/*
 * Constructing it sends prey and hunter on "hunt" to _OnCatchPrey handlers.
 */
using UnityEngine;

public class MessageOnCatchPrey : Message {
	public GameObject prey;
	public GameObject hunter;
	
	public MessageOnCatchPrey(GameObject prey, GameObject hunter) {
		this.prey = prey;
		this.hunter = hunter;
		InitMessage("hunt");
	}
}
