/*
 * Sends direction on "ui" to _OnPickupBtnRelease handlers; target stays null unless the
 * two-argument constructor supplies it.
 */
using UnityEngine;

public class MessageOnPickupBtnRelease : Message {
	public Vector3 direction;
	public GameObject target;
	
	public MessageOnPickupBtnRelease(Vector3 direction) {
		this.direction = direction;
		InitMessage("ui");
	}
	
	public MessageOnPickupBtnRelease(Vector3 direction, GameObject target) {
		this.direction = direction;
		this.target = target;
		InitMessage("ui");
	}
}
