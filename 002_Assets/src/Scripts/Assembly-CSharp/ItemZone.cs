/*
 * Reshapes the fox's sphere collider around a caught item so the item is carried as a solid body.
 * It listens on the "hunt" channel: on catch it fits the collider to the prey, and on drop or
 * score it shrinks it back to a small trigger.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Item Zone")]

[Serializable]
[RequireComponent(typeof(SphereCollider))]
public class ItemZone : MonoBehaviour {
	public virtual void Awake() {
		thisCollider = collider;
		thisTransform = transform;
	}
	
    public virtual void Start() {
		Messenger.instance.Listen("hunt", this);
    }

	public virtual void _OnCatchPrey(MessageOnCatchPrey msg) {
		// The prey needs a PickableItem, whose center offsets the sphere's center.
		var existCollider =  msg.prey.collider;
		var preyComponent = msg.prey.GetComponent<PickableItem>();
		
		if(existCollider is SphereCollider) {
			// Only sphere, box and capsule colliders give a center; any other collider type falls
			// back to zero.
			itemColliderCenter = (existCollider as SphereCollider).center;
		}
		else if (existCollider is BoxCollider) {
			itemColliderCenter = (existCollider as BoxCollider).center;
		}
		else if (existCollider is CapsuleCollider) {
			itemColliderCenter = (existCollider as CapsuleCollider).center;
		}
		else {
			itemColliderCenter = Vector3.zero;
		}

		(thisCollider as SphereCollider).center = preyComponent.center + itemColliderCenter;
		(thisCollider as SphereCollider).radius = existCollider.bounds.extents.y * 1.1f;
		// Turning off trigger mode makes the grown sphere collide physically.
		thisCollider.isTrigger = false;
	}
	
	public virtual void _OnDropPrey(MessageOnDropPrey msg) {
		thisCollider.isTrigger = true;
		(thisCollider as SphereCollider).radius = 0.1f;
	}
	
	public virtual void _OnScorePrey(MessageOnScorePrey msg) {
		thisCollider.isTrigger = true;
		(thisCollider as SphereCollider).radius = 0.1f;
	}
	
	public virtual void OnDrawGizmos() {
		// Reads collider directly because the cached field is set only in Awake, which has not run
		// when gizmos draw in the editor.
		var foxPosition = collider.bounds.center;
		var foxItemZoneRadius = (collider as SphereCollider).radius;
	   
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(foxPosition, foxItemZoneRadius);
	}
	
	Collider thisCollider;
	Transform thisTransform;
	Vector3 itemColliderCenter;
}
