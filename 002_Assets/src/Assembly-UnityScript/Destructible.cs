/*
 * Tracks damage on a breakable object and destroys it once the damage reaches durability. Damage
 * arrives from OnCollisionEnter, the _OnCreateShockWave and _OnRam messages, or a direct Destruct
 * call; each turns an impact into an energy value. The Destruct coroutine clamps the running total
 * and shows the matching frame of the sprite's "states" animation. The first time the total
 * reaches durability it plays effects, applies explosion force and a shock wave if explosive, adds
 * level noise, calls destroy and destroys the object. Start registers for "physics" messages.
 */
using System.Collections;
using System.Collections.Generic;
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
[AddComponentMenu("ZenmeNix/Game/Destructible Item")]
public class Destructible : MonoBehaviour {
	public int durability;
	public float initialDestruction;
	public Transform wreckSmoke;
	public Transform wreckParts;
	public int wreckPartsQuant;
	public float wreckImpulseForce;
	public AudioClip wreckSound;
	public bool isExplosive;
	public float explosionRadius;
	public float explosionForce;
	public float destructionNoise;
	public bool ignoreHitDestruct;
	/// <summary>
	/// Set in Awake only when the parent's name contains "container". When this object hits another
	/// object that has one, that container's SetDisturber decides whether the hit deals damage.
	/// </summary>
	[HideInInspector]
public SolidBodyContainer solidBodyContainer;
	/// <summary>
	/// Receives the triggering collision, or null when the damage came through the two-argument
	/// Destruct overload.
	/// </summary>
	[HideInInspector]
public Action<Collision> destroy;
	Transform thisTransform;
	Rigidbody thisRigidbody;
	Collider thisCollider;
	GameObject thisGameObject;
	PackedSprite sprite;
	float destruction;
	/// <summary>
	/// Damage per animation frame; Awake sets it to durability divided by the "states" frame count.
	/// </summary>
	float destructionStep;
	bool destructed;
	public Destructible() {
		this.durability = 1000;
		this.wreckPartsQuant = 5;
		this.wreckImpulseForce = 5;
		this.explosionRadius = 10;
	}
	public virtual void Awake() {
		// Non-positive durability turns the component off and skips the rest of setup.
		if (this.durability <= 0) {
			this.enabled = false;
			return;
		}
		this.thisTransform = this.transform;
		this.thisRigidbody = this.rigidbody;
		this.thisCollider = this.collider;
		this.thisGameObject = this.gameObject;
		this.sprite = (PackedSprite) this.GetComponent(typeof(PackedSprite));
		this.destruction = 0;
		if (((bool)this.sprite) && (this.sprite.GetAnim("states") != null)) {
			// For example, durability 1000 with 5 frames gives a step of 200.
			this.destructionStep = (float) this.durability / this.sprite.GetAnim("states").GetFrameCount();
		}
		else {
			this.destructionStep = this.durability / 1;
		}
		this.destructed = false;
		// A negative part count becomes 0, and the impulse force is at least 1.
		this.wreckPartsQuant = (int) Mathf.Clamp(this.wreckPartsQuant, 0, float.PositiveInfinity);
		this.wreckImpulseForce = Mathf.Clamp(this.wreckImpulseForce, 1, float.PositiveInfinity);
		// Starting damage goes through the same path as hits, so enough of it destroys the object
		// right away.
		if (!(this.initialDestruction <= 0)) {
			this.Destruct(this.initialDestruction, false);
		}
		if (((bool)this.thisTransform.parent) && this.thisTransform.parent.name.ToLower().Contains("container")) {
			this.solidBodyContainer = (SolidBodyContainer) this.thisTransform.parent.GetComponent(typeof(SolidBodyContainer));
		}
	}
	public virtual void Start() {
		Messenger.instance.Listen("physics", this.thisGameObject);
	}
	public virtual void Destruct(float energy, bool explosion) {
		this.StartCoroutine_Auto(Destruct(energy, explosion, null));
	}
	public virtual IEnumerator Destruct(float energy, bool explosion, Collision collision) {
		this.destruction += energy;
		this.destruction = Mathf.Clamp(this.destruction, 0, this.durability);
		if (((bool)this.sprite) && (this.sprite.GetAnim("states") != null)) {
			// With step 200 and 5 frames, damage 450 shows frame 2; Min keeps full damage (1000
			// would give 5) on the last frame, 4.
			int destructionIndex = Mathf.Min(Mathf.FloorToInt(this.destruction / this.destructionStep), this.sprite.GetAnim("states").GetFrameCount() - 1);
			this.sprite.PlayAnim("states", destructionIndex);
			this.sprite.PauseAnim();
		}
		// destructed makes the finale run only once, even if more damage arrives during the
		// explosion delay.
		if (!(this.destruction < this.durability) && !this.destructed) {
			this.destructed = true;
			// Only damage flagged as an explosion waits: 0.3–1 s for explosive items and up to 0.3
			// s for others.
			if (explosion) {
				if (this.isExplosive) {
					yield return new WaitForSeconds(UnityEngine.Random.Range(0.3f, 1f));
				}
				else {
					yield return new WaitForSeconds(UnityEngine.Random.Range(0, 0.3f));
				}
			}
			// The counter key is "destroy" followed by the object's name.
			Managers.GetAchi().AddCounter(RuntimeServices.op_Addition("destroy", this.thisGameObject.name));
			Vector3 wreckCenter = new Vector3();
			if (((bool)this.thisCollider)) {
				wreckCenter = this.thisCollider.bounds.center;
			}
			else {
				wreckCenter = this.thisTransform.position;
			}
			if (((bool)this.wreckSound)) {
				Managers.GetSound().PlayAudioAtPoint(SoundType.Sfx, this.wreckSound, wreckCenter);
			}
			if (((bool)Camera.main)) {
				// Smoke and parts spawn only when the wreck center is inside the main camera's
				// viewport rect; the sound plays regardless.
				if (Camera.main.rect.Contains(Camera.main.WorldToViewportPoint(wreckCenter))) {
					if (((bool)this.wreckSmoke)) {
						PathologicalGames.PoolManager.Pools["Particles"].Spawn(this.wreckSmoke, wreckCenter + new Vector3(0, 0, -2), Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)));
					}
					if (((bool)this.wreckParts)) {
						for (int i = 0; i < this.wreckPartsQuant; i++) {
							// A spawn that returns nothing is skipped. Each part is pushed left
							// and spun about z in its own local frame.
							Transform part = PathologicalGames.PoolManager.Pools["Particles"].Spawn(this.wreckParts, wreckCenter + new Vector3(0, 0, -1), Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)));
							if (!((bool)part)) {
								continue;
							}
							Rigidbody partRigidbody = part.rigidbody;
							partRigidbody.AddRelativeForce(this.wreckImpulseForce * Vector3.left, ForceMode.Impulse);
							partRigidbody.AddRelativeTorque(this.wreckImpulseForce * Vector3.forward, ForceMode.Impulse);
						}
					}
				}
			}
			if (this.isExplosive) {
				Managers.GetAchi().SetExplosiveTime();
				// Every rigidbody within explosionRadius gets an impulse, then the object stops
				// listening for "physics" messages and creates a shock-wave message with the same
				// force, center and radius.
				Collider[] colliders = Physics.OverlapSphere(wreckCenter, this.explosionRadius);
				int k = 0;
				Collider[] array = colliders;
				for (int n = array.Length; k < n; k++) {
					Collider collider = array[k];
					if (!((bool)collider)) {
						continue;
					}
					if (((bool)collider.rigidbody)) {
						collider.rigidbody.AddExplosionForce(this.explosionForce, wreckCenter, this.explosionRadius, 0, ForceMode.Impulse);
					}
				}
				Messenger.instance.StopListen("physics", this.thisGameObject);
				new MessageOnCreateShockWave(this.thisGameObject, this.explosionForce, wreckCenter, this.explosionRadius);
			}
			if (!(this.destructionNoise <= 0)) {
				Managers.GetLevel().noise = Managers.GetLevel().noise + this.destructionNoise;
			}
			if (this.destroy != null) {
				this.destroy(collision);
			}
			Object.DestroyObject(this.thisGameObject);
		}
	}
	public virtual void OnCollisionEnter(Collision collision) {
		if (this.ignoreHitDestruct) {
			return;
		}
		float sqrVelocity = collision.relativeVelocity.sqrMagnitude;
		// Ignores hits slower than 2 units per second (squared 4) and any hit in the first 2
		// seconds of the level.
		if (sqrVelocity < 4 || !(Time.timeSinceLevelLoad >= 2)) {
			return;
		}
		GameObject gameObject = collision.gameObject;
		// Only colliding objects on the "Physics" layer deal damage.
		if (gameObject.layer == LayerMask.NameToLayer("Physics")) {
			Rigidbody rigidbody = collision.rigidbody;
			LevelObject levelObject = (LevelObject) gameObject.GetComponent(typeof(LevelObject));
			Destructible destructible = (Destructible) gameObject.GetComponent(typeof(Destructible));
			SolidBodyContainer solidBodyContainer = null;
			if (destructible != null) {
				solidBodyContainer = destructible.solidBodyContainer;
			}
			float energy = 0;
			// When the other object belongs to a container, SetDisturber must return true for this
			// transform before any damage is dealt.
			if (!((bool)solidBodyContainer) || (((bool)solidBodyContainer) && solidBodyContainer.SetDisturber(this.thisTransform))) {
				if (((bool)rigidbody)) {
					// energy = ½·m·v². For example, mass 2 at squared speed 100 gives 100; without
					// a rigidbody the mass is LevelObject.fakeMass, or else 1.
					energy = rigidbody.mass * sqrVelocity * 0.5f;
				}
				else if (((bool)levelObject)) {
					energy = levelObject.fakeMass * sqrVelocity * 0.5f;
				}
				else {
					energy = 1 * sqrVelocity * 0.5f;
				}
				this.StartCoroutine_Auto(Destruct(energy, false, collision));
			}
		}
	}
	public virtual void _OnCreateShockWave(MessageOnCreateShockWave msg) {
		if (this.thisGameObject.layer == LayerMask.NameToLayer("Physics")) {
			Vector3 vector = new Vector3();
			if (((bool)this.thisCollider)) {
				vector = this.thisCollider.bounds.center;
			}
			else {
				vector = this.thisTransform.position;
			}
			float distance = (vector - msg.position).magnitude;
			if (!(distance <= msg.radius)) {
				return;
			}
			// Force falls linearly to zero at the radius and the energy is its cube. For example,
			// force 10 at half the radius gives 5, so energy 125.
			float force = msg.force * (1 - distance / msg.radius);
			float energy = Mathf.Pow(force, 3);
			this.Destruct(energy, true);
		}
	}
	public virtual void _OnRam(MessageOnRam msg) {
		// Ignores rams addressed to any other object.
		if (this.thisGameObject != msg.reciever) {
			return;
		}
		if (this.thisGameObject.layer == LayerMask.NameToLayer("Physics")) {
			Rigidbody rigidbody = msg.sender.rigidbody;
			LevelObject levelObject = (LevelObject) msg.sender.GetComponent(typeof(LevelObject));
			float energy = 0;
			float sqrSpeed = 0;
			// Adds the sender's speed and this body's speed as plain magnitudes, ignoring
			// direction; speeds 3 and 2 give a squared speed of 25.
			float speed = ((bool)rigidbody) ? rigidbody.velocity.magnitude : 0;
			if (this.thisRigidbody != null) {
				sqrSpeed = Mathf.Pow(speed + this.thisRigidbody.velocity.magnitude, 2);
			}
			else {
				sqrSpeed = Mathf.Pow(speed, 2);
			}
			if (((bool)rigidbody)) {
				energy = rigidbody.mass * sqrSpeed * 0.5f;
			}
			else if (((bool)levelObject)) {
				energy = levelObject.fakeMass * sqrSpeed * 0.5f;
			}
			else {
				energy = 1 * sqrSpeed * 0.5f;
			}
			this.Destruct(energy, false);
		}
	}
	public virtual void Main() {
	}
}
