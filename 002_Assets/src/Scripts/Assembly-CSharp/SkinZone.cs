/*
 * Forces this object into a trigger centered on its parent. When a "Prey"-tagged object touches
 * it, a MessageOnHunt is created.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Skin Zone")]

[Serializable]
public class SkinZone : MonoBehaviour {	
	public virtual void Awake() {
		thisGameObject = gameObject;
		thisTransform = transform;
		thisCollider = collider;
		if(thisCollider.isTrigger == false) 
			thisCollider.isTrigger = true;
		if(thisTransform.localPosition != Vector3.zero) 
			thisTransform.localPosition = Vector3.zero;
	}
	
	public virtual void OnTriggerEnter(Collider c) {
		var catchableGameObject = c.gameObject;
		
		if(catchableGameObject.tag == "Prey") {
			// The prey comes first and this zone's object second, the reverse of OpticZone's
			// order.
			new MessageOnHunt(catchableGameObject, thisGameObject);
		}
	}
		   
	GameObject thisGameObject;
	Transform thisTransform;
	Collider thisCollider;
}
