/*
 * Keeps this trigger zone just ahead of its parent bee, along the bee's direction of motion, and
 * passes the position of each solid collider it touches to the parent's BeeAI. The fox and the
 * fox's ItemZone child are ignored.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Bee Optic Zone")]

[Serializable]
public class BeeOpticZone : MonoBehaviour {
	BeeAI _parentBeeAI;
	Transform _thisTransform;
	Transform _parentTransform; 
	Rigidbody _parentRigidbody;
	GameObject _fox;
	GameObject _foxItemZone;
	
	
	public virtual void Awake() {
		_parentBeeAI = transform.parent.gameObject.GetComponent(typeof(BeeAI)) as BeeAI; 
		_parentRigidbody = transform.parent.gameObject.rigidbody;
		_thisTransform = transform;
		_parentTransform = transform.parent.transform;
		// Awake needs a parent with BeeAI and a rigidbody, and an object tagged "Fox" with an
		// ItemZone child.
		_fox = GameObject.FindGameObjectWithTag("Fox");
		_foxItemZone = _fox.transform.FindChild("ItemZone").gameObject;
	}
	
	public virtual void Update () {
		// Example: with velocity (3,4,0) and parent scale (2,2,1), the normalized (0.6,0.8,0)
		// becomes local position (1.2,1.6,0).
		Vector3 optVelocity = _parentRigidbody.velocity.normalized;
		optVelocity.z = 0;
		optVelocity.x *=_parentTransform.localScale.x;
		optVelocity.y *= _parentTransform.localScale.y; 
		_thisTransform.localPosition = optVelocity;
	}
	
	public virtual void OnTriggerEnter (Collider other) {
		if(!other.isTrigger && _fox != other.gameObject &&  _foxItemZone != other.gameObject) {
			_parentBeeAI.checkColliderTrigger(other.transform.position);
		}
	}
	
	/// <summary>
	/// Repeats the Enter report on every physics step while the overlap lasts.
	/// </summary>
	public virtual void OnTriggerStay (Collider other) {
		if(!other.isTrigger && _fox != other.gameObject && _foxItemZone != other.gameObject) {
			_parentBeeAI.checkColliderTrigger(other.transform.position);
		}
	}
}
