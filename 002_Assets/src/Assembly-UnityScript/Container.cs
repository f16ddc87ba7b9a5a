/*
 * Holds another object inside this one. Start reparents it, makes its rigidbody kinematic,
 * disables its enabled colliders and sends OnEnterToBox. OnDisable reverses this: it unparents the
 * object, clears isKinematic, re-enables what was recorded and sends OnEscapeFromBox. Only the
 * colliders that Start itself disabled are recorded, so colliders that were already off stay off
 * after release.
 */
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
public class Container : MonoBehaviour {
	public GameObject @object;
	Transform _objectTransform;
	Transform _thisTransform;
	/// <summary>
	/// OnDisable can restore MonoBehaviour, Collider or GameObject entries, though Start adds only
	/// Colliders.
	/// </summary>
	List<object> _list;
	public Container() {
	}
	public virtual void Start() {
		if (this.@object == null) {
			return;
		}
		this._thisTransform = this.transform;
		this._objectTransform = this.@object.transform;
		this._list = new List<object>();
		this._objectTransform.parent = this._thisTransform;
		this._objectTransform.rigidbody.isKinematic = true;
		Collider[] colliders = this.@object.GetComponentsInChildren<Collider>();
		for (int i = 0; i < colliders.Length; i++) {
			if (colliders[i].enabled) {
				colliders[i].enabled = false;
				this._list.Add(colliders[i]);
			}
		}
		// DontRequireReceiver means a contained object without an OnEnterToBox handler raises no
		// error.
		this.@object.SendMessage("OnEnterToBox", null, SendMessageOptions.DontRequireReceiver);
	}
	public virtual void OnDisable() {
		if (this.@object == null) {
			return;
		}
		this._objectTransform.parent = null;
		this._objectTransform.rigidbody.isKinematic = false;
		for (int i = 0; i < this._list.Count; i++) {
			if ((this._list[i] as MonoBehaviour) != null) {
				((MonoBehaviour)this._list[i]).enabled = true;
			}
			else if ((this._list[i] as Collider) != null) {
				((Collider)this._list[i]).enabled = true;
			}
			else if ((this._list[i] as GameObject) != null) {
				((GameObject)this._list[i]).SetActive(true);
			}
		}
		this.@object.SendMessage("OnEscapeFromBox", null, SendMessageOptions.DontRequireReceiver);
	}
}
