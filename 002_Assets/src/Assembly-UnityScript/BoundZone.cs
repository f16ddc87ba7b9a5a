/*
 * Draws, in the editor only, a translucent filled cube in the chosen color plus a red wireframe,
 * both sized by the transform's localScale rather than any collider. alpha is clamped to 0–1
 * before the showGizmos check, so the stored value is corrected even when drawing is off.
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
		// Color is a struct, so the alpha is set on a local copy and written back.
		Color color = Gizmos.color;
		color.a = this.alpha;
		Gizmos.color = color;
		Gizmos.DrawCube(this.transform.position, this.transform.localScale);
		Gizmos.color = Color.red;
		Color color2 = Gizmos.color;
		color2.a = this.alpha;
		Gizmos.color = color2;
		Gizmos.DrawWireCube(this.transform.position, this.transform.localScale);
	}
	public virtual void Main() {
	}
}
