/*
 * Cuts a rope when this trigger touches a rope segment. The segment's parent must carry an
 * IndexRope whose indexRope holds the rope object; that object's Rope is disconnected and
 * "ropeCut" is recorded through Managers.GetAchi().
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
public class CuttingFace : MonoBehaviour {
	public CuttingFace() {
	}
	public virtual void OnTriggerEnter(Collider collision) {
		GameObject gameObject = null;
		Rope rope = null;
		Transform parent = collision.gameObject.transform.parent;
		if (parent != null) {
			IndexRope indexRope = parent.gameObject.GetComponent<IndexRope>();
			if (indexRope != null) {
				gameObject = indexRope.indexRope;
				if (gameObject != null) {
					rope = gameObject.GetComponent<Rope>();
				}
			}
		}
		// A collider with no parent, no IndexRope on the parent, or an unset indexRope is ignored.
		if (gameObject != null) {
			rope.Disconect();
			Managers.GetAchi().AddAchi("ropeCut");
		}
	}
}
