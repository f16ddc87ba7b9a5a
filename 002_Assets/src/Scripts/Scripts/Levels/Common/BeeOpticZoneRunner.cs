/*
 * Keeps this trigger zone offset from its parent bee in the direction the bee's rigidbody is
 * moving, and passes the position of every solid (non-trigger) collider it touches to the parent
 * BeeAIRunner. The fox and its ItemZone child are ignored. Awake needs a parent with BeeAIRunner
 * and a Rigidbody, and an object tagged "Fox" that has an ItemZone child.
 */
using System;
using UnityEngine;

[Serializable]
public class BeeOpticZoneRunner : MonoBehaviour {

	private BeeAIRunner _parentBeeAI;

	private Transform _thisTransform;
	private Transform _parentTransform;
	private Rigidbody _parentRigidbody;

	private GameObject _fox;
	private GameObject _foxItemZone;

	public virtual void Awake(){

		this._parentBeeAI = (BeeAIRunner)this.transform.parent.gameObject.GetComponent (typeof(BeeAIRunner));
		this._parentRigidbody = this.transform.parent.gameObject.rigidbody;

		this._thisTransform = this.transform;
		this._parentTransform = this.transform.parent.transform;

		this._fox = GameObject.FindGameObjectWithTag ("Fox");
		this._foxItemZone = this._fox.transform.FindChild ("ItemZone").gameObject;
	}

	public virtual void Update(){
		// A zero velocity normalizes to zero, which puts the zone at the parent's origin. Example:
		// velocity (3,4,0) with parent scale (2,2) gives a local position of (1.2,1.6,0).
		var pos = this._parentRigidbody.velocity.normalized;

		pos.z = 0;
		pos.x *= this._parentTransform.localScale.x;
		pos.y *= this._parentTransform.localScale.y;

		this._thisTransform.localPosition = pos;
	}

	public virtual void OnTriggerEnter(Collider other){

		// проверяем лис столкнулся или нет
		if(!other.isTrigger && this._fox != other.gameObject && this._foxItemZone != other.gameObject)
			this._parentBeeAI.checkColliderTrigger (other.transform.position);
	}

	/// <summary>
	/// Stay repeats the Enter check, so the bee keeps getting the obstacle's position for as long
	/// as the two overlap.
	/// </summary>
	public virtual void OnTriggerStay(Collider other){

		// проверяем лис столкнулся или нет
		if(!other.isTrigger && this._fox != other.gameObject && this._foxItemZone != other.gameObject)
			this._parentBeeAI.checkColliderTrigger (other.transform.position);
	}


}
