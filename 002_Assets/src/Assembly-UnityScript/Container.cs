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
using pumpkin.deezer;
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
	List<object> _list;
	public Container() {
	}
	public virtual void OnDisable() {
		if (this.@object == null) {
			return;
		}
		this._objectTransform.parent = null;
		this._objectTransform.rigidbody.isKinematic = false;
		for (int i = 0; i < this._list.Count; i++) {
			if (((object)this._list[i] as MonoBehaviour) != null) {
				((MonoBehaviour)this._list[i]).enabled = true;
			}
			else if (((object)this._list[i] as Collider) != null) {
				((Collider)this._list[i]).enabled = true;
			}
			else if (((object)this._list[i] as GameObject) != null) {
				((GameObject)this._list[i]).SetActive(true);
			}
		}
		this.@object.SendMessage("OnEscapeFromBox", null, SendMessageOptions.DontRequireReceiver);
	}
}
