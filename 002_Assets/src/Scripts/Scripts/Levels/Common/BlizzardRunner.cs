/*
 * Moves a wind zone back and forth between two offsets from its starting position and pushes every
 * Rigidbody inside its trigger along x. _SwitchSide turns side into a push sign, a target and a
 * velocity. Update moves toward the target, swaps side within 1 unit of it, and mirrors the sprite
 * to match.
 */
using System;
using UnityEngine;

[Serializable]
public class BlizzardRunner : MonoBehaviour {

	public float power = 10;

	public Vector3 start;
	public Vector3 end;

	public BlizzardRunner.Side side;
	
	public float speed;
	private Vector3 speedVector;

	private int _sideN;
	private Vector3 _target;
	private Vector3 _origin;
	private PackedSprite _sprite;

	private Transform _transform;

	public virtual void Awake()
	{
		// ссылка на спрайт
		this._sprite = this.GetComponent<PackedSprite> ();

		this._transform = this.transform;
		this._origin = this._transform.position;

		this._SwitchSide ();
	}

	public virtual void OnTriggerStay (Collider other)
	{
		var otherRb = other.rigidbody;

		// The force is power along x signed by _sideN: Left gives −power and Right gives +power.
		// It is applied on every physics step while the body stays inside.
		if(otherRb != null)
			otherRb.AddForce(new Vector3(this.power * this._sideN, 0, 0));
	}

	public virtual void Update ()
	{

		// движение
		if(this.speed > 0){
			this._transform.position += this.speedVector * Time.deltaTime;

			if((this._transform.position - this._target).sqrMagnitude < 1){

				if(this.side == BlizzardRunner.Side.Left)
					this.side = BlizzardRunner.Side.Right;
				else
					this.side = BlizzardRunner.Side.Left;
					
				this._SwitchSide();
			}
		}

		// флип спрайта, при необходимости
		if(
			(this._sprite.width < 0 && this._sideN == -1) ||
			(this._sprite.width > 0 && this._sideN == 1)
		) this._sprite.SetSize(this._sprite.width * -1, this._sprite.height);
	}

	private void _SwitchSide(){
		
		this._sideN = this.side == BlizzardRunner.Side.Left ? -1 : +1;

		// Left always gets whichever of start and end has the smaller x, regardless of the order
		// they were entered in.
		if(this.start.x < this.end.x)
			this._target = this._origin + (this.side == BlizzardRunner.Side.Left ? this.start : this.end);
		else
			this._target = this._origin + (this.side == BlizzardRunner.Side.Left ? this.end : this.start);

		// The velocity is computed from the current position, so it points at the new target even
		// if the zone overshot.
		this.speedVector = (this._target - this._transform.position).normalized * speed;
	}

	public virtual void OnDrawGizmos () {
	}

	[Serializable]
	public enum Side {
		Left,
		Right
	}
}
