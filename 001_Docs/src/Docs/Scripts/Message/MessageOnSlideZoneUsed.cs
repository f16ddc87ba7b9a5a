/*
 * Sends the slide zone collider on "ai" to _OnSlideZoneUsed handlers.
 */
using UnityEngine;

public class MessageOnSlideZoneUsed : Message {
	public Collider slideZoneCollider;
	
	public MessageOnSlideZoneUsed(Collider slideZoneCollider) {
		this.slideZoneCollider = slideZoneCollider;
		InitMessage("ai");
	}
}
