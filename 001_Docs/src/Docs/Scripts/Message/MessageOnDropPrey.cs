/*
 * Sends prey and hunter on "hunt" to _OnDropPrey handlers; the first constructor gives a speed
 * with reason OTHER, and the second gives a reason with zero speed.
 */
using UnityEngine;

public class MessageOnDropPrey : Message {
	public GameObject prey, hunter;
	public Vector3 speed;
	public DropReason reason;
	
	public MessageOnDropPrey(GameObject prey, GameObject hunter, Vector3 speed) {
		this.prey = prey;
		this.hunter = hunter;
		this.speed = speed;
		this.reason = DropReason.OTHER;
		InitMessage("hunt");
	}
	
	public MessageOnDropPrey(GameObject prey, GameObject hunter, DropReason reason) {
		this.prey = prey;
		this.hunter = hunter;
		this.speed = Vector3.zero;
		this.reason = reason;
		InitMessage("hunt");
	}
}
