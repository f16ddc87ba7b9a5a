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
[AddComponentMenu("ZenmeNix/Game/Bound Zone")]
public class BoundZone : MonoBehaviour {
	public bool showGizmos;
	public Color color;
	public float alpha;
	public BoundZone() {
		this.showGizmos = true;
		this.color = Color.red;
		this.alpha = 0.5f;
	}
	public virtual void OnDrawGizmos() {
		this.alpha = Mathf.Clamp(this.alpha, 0, 1);
		if (!this.showGizmos) {
			return;
		}
		Gizmos.color = this.color;
		float a = this.alpha;
		Color color = Gizmos.color;
		float num;
		Color color2;
		float num3;
		Color color3;
		color.a = num3 = num = a;
		Gizmos.color = color3 = color2 = color;
		Gizmos.DrawCube(this.transform.position, this.transform.localScale);
		Gizmos.color = Color.red;
		num = this.alpha;
		color2 = Gizmos.color;
		float num4;
		Color color4;
		color2.a = num4 = num;
		Gizmos.color = color4 = color2;
		Gizmos.DrawWireCube(this.transform.position, this.transform.localScale);
	}
	public virtual void Main() {
	}
}
