/*
 * Sends the object, slide vector, slide zone collider and booster flag on "ai" to
 * _OnSlideZoneEnter handlers before the constructor returns.
 */
using UnityEngine;

public class MessageOnSlideZoneEnter : Message {
	public GameObject gameObject;
	public Vector3 slideVector;
	public Collider slideZoneCollider;
	public bool booster;
	
	public MessageOnSlideZoneEnter(GameObject gameObject, Vector3 slideVector, Collider slideZoneCollider, bool booster) {
		this.gameObject = gameObject;
		this.slideVector = slideVector;
		this.slideZoneCollider = slideZoneCollider;
		this.booster = booster;
		InitMessage("ai");
	}
}
