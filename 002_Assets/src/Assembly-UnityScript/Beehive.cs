/*
 * Spawns a bee prefab from this hive when something hits it hard enough. OnCollisionEnter checks
 * the hit and a cooldown, then schedules BeeStart_Handler a quarter second later. That handler
 * instantiates the prefab and gives it the move option and lifetime. Update only counts the
 * cooldown down. _isInvoke stops a second hit from queueing another spawn while one is pending.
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
public class Beehive : MonoBehaviour {
	public float timeInterval;
	public int beeOnLvlMax;
	public float ttlBee;
	public GameObject @object;
	public BeeAIOpt startMoveOption;
	bool _isInvoke;
	float _time;
	public Beehive() {
		this.ttlBee = 5;
	}
	public virtual void Start() {
		_time = 0;
	}
	public virtual void Update() {
		if (!(_time <= 0)) {
			_time -= Time.deltaTime;
		}
	}
	public virtual void OnCollisionEnter(Collision collision) {
		// Squared relative speed must exceed 4 (speed above 2), the level must be over 2 seconds
		// old, and the cooldown must have run out. Any hit that passes restarts the cooldown, even
		// when no bee spawns.
		if (!(collision.relativeVelocity.sqrMagnitude <= 4) && !(Time.timeSinceLevelLoad <= 2) && !(_time > 0)) {
			_time = this.timeInterval;
			// A bee is queued only if a prefab is set, no spawn is already pending, and
			// BeeAI.Count is below beeOnLvlMax.
			if (this.@object != null && !this._isInvoke && this.beeOnLvlMax > BeeAI.Count) {
				this.Invoke("BeeStart_Handler", 0.25f);
				this._isInvoke = true;
			}
		}
	}
	protected virtual void BeeStart_Handler() {
		GameObject gameObject = (GameObject) Object.Instantiate(this.@object, this.transform.position, Quaternion.Euler(0, 0, 0));
		BeeAI beeAI = gameObject.GetComponent<BeeAI>();
		if (beeAI != null) {
			beeAI.moveOption = this.startMoveOption;
			beeAI.ttl = this.ttlBee;
		}
		else {
			BeeAIRunner beeAIRunner = gameObject.GetComponent<BeeAIRunner>();
			beeAIRunner.moveOption = this.startMoveOption;
			beeAIRunner.ttl = this.ttlBee;
		}
		// Turns off collisions between the new bee and the hive. The flag is cleared only after
		// the spawn, so later hits can queue the next bee.
		Physics.IgnoreCollision(gameObject.collider, this.gameObject.collider, true);
		this._isInvoke = false;
	}
}
