/*
 * Keeps one of several sprites active at a time. Awake shows defaultSprite. ActivateSprite enables
 * the sprite at an index and disables the rest. GetSprite returns the sprite at an index,
 * switching to it first if it is inactive.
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
[AddComponentMenu("ZenmeNix/Game/Combined Sprite")]
public class CombinedSprite : MonoBehaviour {
	public int defaultSprite;
	public PackedSprite[] sprites;
	public CombinedSprite() {
	}
	public virtual void Awake() {
		this.ActivateSprite(this.defaultSprite);
	}
	public virtual void ActivateSprite(int index) {
		// An index outside the array matches no element, so every sprite ends up disabled.
		for (int i = 0; i < Extensions.get_length((System.Array)this.sprites); i++) {
			if (i == index) {
				this.sprites[i].gameObject.SetActive(true);
			}
			else {
				this.sprites[i].gameObject.SetActive(false);
			}
		}
	}
	public virtual PackedSprite GetSprite(int index) {
		// When the requested sprite is already active, the other sprites are left untouched, so
		// several can stay enabled if something else turned them on.
		if (this.sprites[index].gameObject.activeSelf) {
			return this.sprites[index];
		}
		else {
			PackedSprite result = null;
			for (int i = 0; i < Extensions.get_length((System.Array)this.sprites); i++) {
				if (i == index) {
					result = this.sprites[i];
					result.gameObject.SetActive(true);
				}
				else {
					this.sprites[i].gameObject.SetActive(false);
				}
			}
			return result;
		}
	}
	public virtual void Main() {
	}
}
