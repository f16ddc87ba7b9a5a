/*
 * Detects the fox coming into range of its parent and checks for line of sight. The zone is forced
 * to be a trigger centered on its parent, and a MessageOnHunt is created only if nothing on the
 * "Physics" layer lies between the two.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Optic Zone")]

[Serializable]
[RequireComponent(typeof(SphereCollider))]
public class OpticZone : MonoBehaviour {
	public virtual void Awake() {		
		thisTransform = transform;
		thisCollider = GetComponent<Collider>();
			
		if(thisCollider.isTrigger == false) 
			thisCollider.isTrigger = true;
		if(thisTransform.localPosition != Vector3.zero) 
			thisTransform.localPosition = Vector3.zero;
			
		parentGameObject = thisTransform.parent.gameObject;
		parentCollider = thisTransform.parent.collider;
	}
	
	public virtual void OnTriggerEnter(Collider c) {
		var preyGameObject = c.gameObject;
		
		if(preyGameObject.tag == "Fox") {
			// The mask is the single bit of the "Physics" layer, so other layers never block
			// sight.
			if(!Physics.Linecast(parentCollider.bounds.center, c.bounds.center, 1 << LayerMask.NameToLayer("Physics"))) {
				// The argument order is the parent hunter first, then the fox.
				new MessageOnHunt(parentGameObject, preyGameObject);
			}
		}
	}

	Transform thisTransform;
	Collider thisCollider;
	GameObject parentGameObject;
	Collider parentCollider;
}
