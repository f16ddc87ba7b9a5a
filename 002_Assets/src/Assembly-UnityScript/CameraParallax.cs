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
		this.offsetPerUnit = (this.endOffset - this.startOffset) / (this.endParallaxDistance - this.startParallaxDistance);
		GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("Background");
		int i = 0;
		GameObject[] array = gameObjectsWithTag;
		for (int length = ((System.Array)array).Length; i < length; i++) {
			if (LayerMask.LayerToName(((GameObject)array[i]).layer).Contains("Parallax")) {
				CameraParallax.ParallaxObject parallaxObject = new CameraParallax.ParallaxObject();
				parallaxObject.transform = ((GameObject)array[i]).transform;
				parallaxObject.startPosition = ((GameObject)array[i]).transform.position;
				if (((GameObject)array[i]).layer == LayerMask.NameToLayer("Parallax")) {
					parallaxObject.type = CameraParallax.ParallaxType.all;
				}
				else if (((GameObject)array[i]).layer == LayerMask.NameToLayer("ParallaxHorizontal")) {
					parallaxObject.type = CameraParallax.ParallaxType.horizontal;
				}
				else if (((GameObject)array[i]).layer == LayerMask.NameToLayer("ParallaxVertical")) {
					parallaxObject.type = CameraParallax.ParallaxType.vertical;
				}
				this.backgrounds.Add(parallaxObject);
			}
		}
	}
	public virtual void LateUpdate() {
		this.currentCamDelta = this.thisTransform.position - this.startPos;
		for (int i = 0; i < this.backgrounds.Count; i++) {
			CameraParallax.ParallaxObject parallaxObject = (CameraParallax.ParallaxObject) this.backgrounds[i];
			float num = (this.endParallaxDistance - parallaxObject.transform.position.z) * this.offsetPerUnit;
			if (parallaxObject.type == CameraParallax.ParallaxType.all || parallaxObject.type == CameraParallax.ParallaxType.horizontal) {
				float num2 = parallaxObject.startPosition.x + this.currentCamDelta.x - this.currentCamDelta.x * num;
				Vector3 position = parallaxObject.transform.position;
				float num3 = (position.x = num2);
				Vector3 vector;
				parallaxObject.transform.position = vector = position;
			}
			if (parallaxObject.type == CameraParallax.ParallaxType.all || parallaxObject.type == CameraParallax.ParallaxType.vertical) {
				float num4 = parallaxObject.startPosition.y + this.currentCamDelta.y - this.currentCamDelta.y * num;
				Vector3 position2 = parallaxObject.transform.position;
				float num5 = (position2.y = num4);
				Vector3 vector2;
				parallaxObject.transform.position = vector2 = position2;
			}
		}
	}
	public virtual void Main() {
	}
}
