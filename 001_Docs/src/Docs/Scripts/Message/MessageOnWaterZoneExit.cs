/*
 * Constructing it sends the object and water collider on "ai" to _OnWaterZoneExit handlers.
 */
using UnityEngine;

public class MessageOnWaterZoneExit : Message {
	public GameObject gameObject;
	public Collider waterCollider;
	
	public MessageOnWaterZoneExit(GameObject gameObject, Collider waterCollider) {
		this.gameObject = gameObject;
		this.waterCollider = waterCollider;
		InitMessage("ai");
	}
}
