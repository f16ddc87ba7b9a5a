/*
 * Gives prey or immortal objects a push vector when they enter this trigger. Optionally it acts as
 * a booster that removes itself after boosterCharges uses, counted from "ai"
 * MessageOnSlideZoneUsed messages naming its own collider.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Slide Zone")]

[Serializable]
public class SlideZone : MonoBehaviour {
	public float slideAngle;
	public float slideForce;
	public bool booster;
	public int boosterCharges;
	Vector3 slideVector;
	Collider thisCollider;
	
	/// <summary>
	/// Only grows when booster is set and boosterCharges is positive.
	/// </summary>
	int usedBoosterCharges;

    public SlideZone() {
		slideForce = 10;
	}

	public virtual void Awake() {
		thisCollider = collider;
		
		if(thisCollider.isTrigger == false) thisCollider.isTrigger = true;
	}
	
    public virtual void Start() {
        Messenger.instance.Listen("ai", this);
		
		// Computed once, so changes to slideAngle or slideForce after Start do not take effect.
		slideVector = Math.RotateVector3(Vector3.right * slideForce, slideAngle, Vector3.forward);
	}
	
	public virtual void _OnSlideZoneUsed(MessageOnSlideZoneUsed msg) {
		// Every zone receives each message, so a zone ignores those naming other colliders.
		if(thisCollider != msg.slideZoneCollider) return;
		
		if(booster && boosterCharges > 0) {
			usedBoosterCharges++;	
		}
		
		// Example: with boosterCharges 2, the second use destroys the zone. With 0, it is never
		// destroyed.
		if(booster && boosterCharges > 0 && boosterCharges <= usedBoosterCharges) {
			DestroyObject(gameObject);
		}
	}
	
	public virtual void OnTriggerEnter(Collider collider) {
		var prey = collider.gameObject;
		
		if (prey.tag == "Prey" || prey.tag == "Immortal") {
			new MessageOnSlideZoneEnter(prey, slideVector, thisCollider, booster);
		}
	}

	public virtual void OnDrawGizmos() {
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(
			collider.bounds.center,
			collider.bounds.extents.x
		);
		Gizmos.color = Color.red;
		// The drawn ray is a tenth of the slide force, to keep it readable.
		Gizmos.DrawRay(
			collider.bounds.center,
			Math.RotateVector3(Vector3.right * slideForce * 0.1f, slideAngle, Vector3.forward)
		);
		
		if(booster) {
			Gizmos.color = Color.red;
			Gizmos.DrawSphere(
				collider.bounds.center,
				collider.bounds.extents.x * 0.75f
			);
		}
	}
}
