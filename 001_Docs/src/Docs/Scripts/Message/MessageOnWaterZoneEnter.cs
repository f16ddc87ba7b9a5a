/*
 * Constructing it sends the object and water collider on "ai" to _OnWaterZoneEnter handlers.
 */
using UnityEngine;

public class MessageOnWaterZoneEnter : Message {
	public GameObject gameObject;
	public Collider waterCollider;
	
	public MessageOnWaterZoneEnter(GameObject gameObject, Collider waterCollider) {
		this.gameObject = gameObject;
		this.waterCollider = waterCollider;
		InitMessage("ai");
	}
}
