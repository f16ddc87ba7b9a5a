/*
 * Registers its game object as a marker on the "GameScreen" page. It polls each frame until that
 * page is available, then destroys this component so the registration happens only once.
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
public partial class Marked : MonoBehaviour {
	public GameScreen.MarkerInfo.MarkedType markedType;
	GameScreen _gameScreen;
	public Marked() {
	}
	public virtual void Update() {
		// A missing page, or a page that is not a GameScreen, leaves the field null, and the next
		// frame tries again.
		if (RuntimeServices.EqualityOperator(this._gameScreen, null)) {
			this._gameScreen = Managers.GetGUI().GetPage("GameScreen") as GameScreen;
			if (!RuntimeServices.EqualityOperator(this._gameScreen, null)) {
				this._gameScreen.AddMarker(this.gameObject, this.markedType);
				Object.DestroyObject(this);
			}
		}
	}
}
