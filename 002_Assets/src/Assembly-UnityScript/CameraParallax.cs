/*
 * Shifts background objects against camera motion to fake depth. Awake records the camera's start
 * position and precomputes offsetPerUnit. It also collects every "Background"-tagged object whose
 * layer name contains "Parallax", keeping its start position and which axes to move. LateUpdate
 * repositions each collected object from its start position by the camera's total displacement,
 * scaled by a depth factor. Only objects present at Awake are tracked.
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
[AddComponentMenu("ZenmeNix/Game/Camera Parallax")]
public partial class CameraParallax : MonoBehaviour {
	[Serializable]
public partial class ParallaxObject{
		public Transform transform;
		public Vector3 startPosition;
		/// <summary>
		/// Which axes LateUpdate moves; Awake sets it from the object's layer.
		/// </summary>
		public CameraParallax.ParallaxType type;
	}
	[Serializable]
public enum ParallaxType : int {
		all,
		vertical,
		horizontal,
	}
	public float startParallaxDistance;
	public float endParallaxDistance;
	public float startOffset;
	public float endOffset;
	Transform thisTransform;
	Vector3 startPos;
	Vector3 currentCamDelta;
	float offsetPerUnit;
	List<CameraParallax.ParallaxObject> backgrounds;
	public CameraParallax() {
		this.endParallaxDistance = 100;
		this.endOffset = 1;
	}
	public virtual void Awake() {
		this.thisTransform = this.transform;
		this.startPos = this.transform.position;
		this.backgrounds = new List<CameraParallax.ParallaxObject>();
		// Offset range over distance range. The defaults (distance 0 to 100, offset 0 to 1) give
		// 0.01 per unit; equal distances make this float division infinite or NaN.
		this.offsetPerUnit = (this.endOffset - this.startOffset) / (this.endParallaxDistance - this.startParallaxDistance);
		GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("Background");
		int i = 0;
		GameObject[] array = gameObjectsWithTag;
		for (int length = array.Length; i < length; i++) {
			if (LayerMask.LayerToName(array[i].layer).Contains("Parallax")) {
				CameraParallax.ParallaxObject parallaxObject = new CameraParallax.ParallaxObject();
				parallaxObject.transform = array[i].transform;
				parallaxObject.startPosition = array[i].transform.position;
				// A layer whose name contains "Parallax" but matches none of the three exact names
				// keeps the default type, all.
				if (array[i].layer == LayerMask.NameToLayer("Parallax")) {
					parallaxObject.type = CameraParallax.ParallaxType.all;
				}
				else if (array[i].layer == LayerMask.NameToLayer("ParallaxHorizontal")) {
					parallaxObject.type = CameraParallax.ParallaxType.horizontal;
				}
				else if (array[i].layer == LayerMask.NameToLayer("ParallaxVertical")) {
					parallaxObject.type = CameraParallax.ParallaxType.vertical;
				}
				this.backgrounds.Add(parallaxObject);
			}
		}
	}
	public virtual void LateUpdate() {
		this.currentCamDelta = this.thisTransform.position - this.startPos;
		for (int i = 0; i < this.backgrounds.Count; i++) {
			CameraParallax.ParallaxObject parallaxObject = this.backgrounds[i];
			// With the defaults, an object at z 100 gets factor 0 and moves fully with the camera,
			// while one at z 0 gets factor 1 and stays at its start position.
			float factor = (this.endParallaxDistance - parallaxObject.transform.position.z) * this.offsetPerUnit;
			if (parallaxObject.type == CameraParallax.ParallaxType.all || parallaxObject.type == CameraParallax.ParallaxType.horizontal) {
				// For example, a camera moved +10 in x with factor 0.3 gives x = start + 10 - 3 =
				// start + 7.
				float x = parallaxObject.startPosition.x + this.currentCamDelta.x - this.currentCamDelta.x * factor;
				Vector3 position = parallaxObject.transform.position;
				position.x = x;
				parallaxObject.transform.position = position;
			}
			if (parallaxObject.type == CameraParallax.ParallaxType.all || parallaxObject.type == CameraParallax.ParallaxType.vertical) {
				float y = parallaxObject.startPosition.y + this.currentCamDelta.y - this.currentCamDelta.y * factor;
				Vector3 position2 = parallaxObject.transform.position;
				position2.y = y;
				parallaxObject.transform.position = position2;
			}
		}
	}
	public virtual void Main() {
	}
}
