/*
 * A serializable data record with no behavior of its own, holding per-entry values such as a star
 * count and per-level completion flags next to a display clip.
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
public class InfoLocationMenu {
	public int index;
	public bool isBlock;
	public string state;
	public int star;
	public bool isAnim;
	public bool[] levelComplete;
	public MovieClip mc;
	public bool tap;
	public float scale;
	public float velocityScale;
	public bool isInitPoint;
	/// <summary>
	/// Stores the array reference itself. state, tap, scale, velocityScale and isInitPoint keep
	/// their defaults (null, false, 0) until assigned.
	/// </summary>
	public InfoLocationMenu(int index, bool isBlock, int star, bool[] levelComplete, MovieClip mc, bool isAnim) {
		this.index = index;
		this.isBlock = isBlock;
		this.star = star;
		this.levelComplete = levelComplete;
		this.isAnim = isAnim;
		this.mc = mc;
	}
}
