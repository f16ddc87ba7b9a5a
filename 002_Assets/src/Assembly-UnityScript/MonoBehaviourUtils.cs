/*
 * A base MonoBehaviour that gives subclasses delayed callbacks plus a set of empty virtual GUI,
 * page and sound hooks. LateCall queues a callback with a delay. Update counts each delay down,
 * using either Time.deltaTime or the GUI manager's delta time, and fires the callback once the
 * delay goes negative. Awake creates the list, so it must run before any LateCall. Subclasses that
 * override Awake or Update must call the base versions for timers to work.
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
public class MonoBehaviourUtils : MonoBehaviour {
	List<ListTimerOpt> _timers;
	protected List<PageGUI> _pages;
	protected Dictionary<string, PageGUI> _pagesDict;
	protected PageGUI _loadingPage;
	public MonoBehaviourUtils() {
	}
	public virtual void GapCall(Action<object> callback) {
		this.LateCall(0, callback, null, false);
	}
	public virtual void LateCall(float time, Action<object> callback) {
		this.LateCall(time, callback, null, true);
	}
	public virtual void LateCall(float time, Action<object> callback, object userData) {
		this.LateCall(time, callback, userData, true);
	}
	public virtual void LateCall(float time, Action<object> callback, bool useTimeScale) {
		this.LateCall(time, callback, null, useTimeScale);
	}
	/// <summary>
	/// Overloads without a bool use the time-scaled clock; only GapCall and the bool overload can
	/// choose the GUI delta time.
	/// </summary>
	public virtual void LateCall(float time, Action<object> callback, object userData, bool useTimeScale) {
		this._timers.Add(new ListTimerOpt(time, callback, userData, useTimeScale));
	}
	public virtual void BreakLateCall() {
		this._timers.Clear();
	}
	/// <summary>
	/// Removes only the first timer whose callback has the same Method, so the delegate's target
	/// object is not compared. Throws ArgumentException when nothing matches.
	/// </summary>
	public virtual void BreakLateCall(Action<object> callback) {
		for (int i = 0; i < this._timers.Count; i++) {
			if (RuntimeServices.EqualityOperator(this._timers[i].callback.Method, callback.Method)) {
				this._timers.RemoveAt(i);
				return;
			}
		}
		throw new System.ArgumentException(RuntimeServices.op_Addition("NOT FIND callback: ", callback));
	}
	protected virtual void Awake() {
		this._timers = new List<ListTimerOpt>();
	}
	protected virtual void Update() {
		for (int i = 0; i < this._timers.Count; i++) {
			// A timer fires on the first Update after its time drops below zero. A zero delay
			// (GapCall) is decremented once and fires on the next frame; a delay of 0.05 at 0.02
			// per frame fires on the fourth Update.
			if (!(this._timers[i].time >= 0)) {
				// The callback runs before removal, and i-- keeps the loop on the entry that
				// RemoveAt shifts down. Count is reread each pass, so timers a callback adds are
				// reached in the same loop.
				this._timers[i].callback(this._timers[i].userData);
				this._timers.RemoveAt(i--);
			}
			else {
				// useTimeScale false uses the deltaTime property (BaseGUIManager.GetDeltaTime());
				// true uses Unity's scaled Time.deltaTime.
				this._timers[i].time -= !this._timers[i].useTimeScale ? this.deltaTime : Time.deltaTime;
			}
		}
	}
	public virtual float deltaTime {
		get {
			return BaseGUIManager.GetDeltaTime();
		}
	}
	// The GUI-manager surface: BaseGUIManager and BaseGUIManagerRunner (and GUIManager2, GUIManager2Runner) override these.
	protected virtual void Start() {}
	protected virtual void StartActivePage() {}
	public virtual void InFocusMenu() {}
	public virtual void SetStateImmediatly(string state) {}
	public virtual void SetPositionCameraImmediatly() {}
	public virtual PageGUI ActivatePage(string name) { return null; }
	public virtual void DeactivatePage(PageGUI pg) {}
	public virtual PageGUI GetPage(string name) { return null; }
	public virtual bool IsPage(string name) { return false; }
	public virtual bool IsLoaded() { return false; }
	public virtual bool IsLateLoaded() { return false; }
	public virtual void AddScreen(string state, Vector2 v) {}
	public virtual void RemoveScreen(string state) {}
	public virtual void BlockAllExcept(PageGUI exceptPage) {}
	public virtual void UnblockAll() {}
	public virtual void DoSoundVoice(string name) {}
	protected virtual void DoSoundVoice(AudioClip clip) {}
	public virtual void PlaySoundVoice(string name) {}
	public virtual void PlaySoundVoiceReplay(string name) {}
	public virtual void StopVoice() {}
	public virtual void PlaySoundSfx(string name) {}
	protected virtual void PlaySoundSfx(AudioClip clip) {}
	public virtual void PlaySoundSfxAdditive(string name) {}
	protected virtual void PlaySoundSfxAdditive(AudioClip clip) {}
	protected virtual void _RefreshState() {}
	public virtual void _ChangeMenu(MessageChangeMenu msg) {}
	public virtual void _StartLoadLevel(MessageStartLoadLevel msg) {}
	public virtual void _SendMsgPage(Message msg) {}
	public virtual void _OnScorePrey(MessageOnScorePrey msg) {}
	public virtual void SetLanguage(string name) {}
	/// <summary>
	/// The defaults return Camera.main and neutral values, and the setters discard writes unless a
	/// subclass overrides them.
	/// </summary>
	public virtual Camera mainCamera { get { return Camera.main; } }
	public virtual bool isBlock { get { return false; } set {} }
	public virtual Vector2 position { get { return Vector2.zero; } set {} }
	public virtual string befoState { get { return null; } }
	public virtual string state { get { return null; } set {} }
}
