/*
 * Moves this object back and forth between start and end and pushes any rigidbody inside its
 * trigger sideways by power. _SwitchSide turns side into a sign (-1 for Left, +1 for Right), picks
 * the target endpoint and recomputes the velocity. Update moves toward the target, flips side once
 * within 1 unit of it, and mirrors the sprite to match. Awake must run first, because it caches
 * the sprite and transform that Update uses.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;
using Boo.Lang.Runtime;
using Boo.Lang.UnityScript;
using UnityScript.Lang;
using Extensions=UnityScript.Lang.Extensions;
using PathologicalGames;
using pumpkin;
using pumpkin.display;
using pumpkin.geom;
using pumpkin.events;
using pumpkin.text;
using pumpkin.display.containers;
using pumpkin.sound;
using pumpkin.animations;
using pumpkin.utils;
using pumpkin.flash;
using pumpkin.managers;
using pumpkin.media;
using pumpkin.filesystem;
using pumpkin.xml;
[System.Serializable]
[AddComponentMenu("ZenmeNix/Game/Blizzard")]
public class Blizzard : MonoBehaviour {
	[System.Serializable]
	public enum Side : int {
		Left,
		Right = 1,
	}
	public float power;
	public Blizzard.Side side;
	int _sideN;
	public float speed;
	Vector3 speedVector;
	public Vector3 start;
	public Vector3 end;
	Vector3 _target;
	PackedSprite _sprite;
	Transform _transform;
	public Blizzard() {
		this.power = 10;
	}
	public virtual void Awake() {
		this._sprite = (PackedSprite) this.GetComponent(typeof(PackedSprite));
		this._transform = this.transform;
		this._SwitchSide();
	}
	public virtual void OnTriggerStay(Collider other) {
		Rigidbody rigidbody = other.rigidbody;
		if (rigidbody != null) {
			rigidbody.AddForce(new Vector3(this.power * this._sideN, 0, 0));
		}
	}
	public virtual void Update() {
		if (!(this.speed <= 0)) {
			this._transform.position += this.speedVector * Time.deltaTime;
			// Arrival means a squared distance below 1, that is, within 1 unit of the target.
			if (!((this._transform.position - this._target).sqrMagnitude >= 1f)) {
				if (this.side == Blizzard.Side.Left) {
					this.side = Blizzard.Side.Right;
				}
				else {
					this.side = Blizzard.Side.Left;
				}
				this._SwitchSide();
			}
		}
		// Left (-1) keeps a positive sprite width and Right (+1) a negative one; the width is
		// negated whenever its sign disagrees.
		if ((!(this._sprite.width >= 0) && this._sideN == -1) || (!(this._sprite.width <= 0) && this._sideN == 1)) {
			this._sprite.SetSize(this._sprite.width * -1, this._sprite.height);
		}
	}
	void _SwitchSide() {
		this._sideN = this.side == Blizzard.Side.Left ? -1 : 1;
		// Left always targets the endpoint with the larger x and Right the smaller one, while
		// _sideN pushes Left toward negative x. For example, start.x 0 and end.x 10 with Left
		// targets end.
		if (!(this.start.x >= this.end.x)) {
			this._target = this.side == Blizzard.Side.Left ? this.end : this.start;
		}
		else {
			this._target = this.side == Blizzard.Side.Left ? this.start : this.end;
		}
		this.speedVector = (this._target - this._transform.position).normalized * this.speed;
	}
	public virtual void OnDrawGizmos() {
	}
	public virtual void Main() {
	}
}
