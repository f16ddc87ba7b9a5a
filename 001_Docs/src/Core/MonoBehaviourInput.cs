/*
 * Sends each frame's touches to overridable per-phase hooks and keeps a list of the finger IDs
 * being watched. A subclass opts in by calling UseTouchEventExtension, so the overridden
 * _Update_Event runs the check on every Update. Otherwise UpdateTouch runs it on demand. A Began
 * hook returning ADD_WATCH starts watching a finger, and only watched fingers reach the Canceled,
 * Ended and Finish hooks.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MonoBehaviourInput : MonoBehaviourTime {
	
	bool _activeTouch;
	/// <summary>
	/// Finger IDs added when OnTouch_Began returns ADD_WATCH and removed on REMOVE_WATCH, Canceled
	/// or Ended; isWatchTouch is true while any remain.
	/// </summary>
	List<int> _touchIds = new List<int>();
	
	public enum ReturnTouchState {
		NOTHING,
		ADD_WATCH,
		REMOVE_WATCH
	}
	
	public Touch[] touches {
		get {return Input.touches;}
	}
	
	public bool isWatchTouch {
		get {
			return _touchIds.Count > 0;
		}
	}
	
	/// <summary>
	/// Throws ArgumentException when no current touch has this ID, so callers can check IsTouch
	/// first.
	/// </summary>
	public Touch GetTouch(int fingerId) {
		for(int i = 0; i < touches.Length; i++) {
			if(touches[i].fingerId == fingerId) {
				return touches[i];
			}
		}
		throw new ArgumentException(
			string.Format("Don't find finger ID: {0}, touches.Length: {1}", fingerId, touches.Length));
	}
	
	public bool IsTouch(int fingerId) {
		for(int i = 0; i < touches.Length; i++) {
			if(touches[i].fingerId == fingerId) {
				return true;
			}
		}
		return false;
	}
	
	public void UpdateTouch() {
		_TouchCheck();
	}
	
	protected void UseTouchEventExtension() {
		_activeTouch = true;
	}
	
	static System.Reflection.FieldInfo _GetField(string name) {
		return typeof(Touch).GetField(name,
			System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
	}
	
	protected virtual ReturnTouchState OnTouch_Began(Touch t) {return ReturnTouchState.NOTHING;}
	
	protected virtual ReturnTouchState OnTouch_Moved(Touch t) {return ReturnTouchState.NOTHING;}
	
	protected virtual ReturnTouchState OnTouch_Stationary(Touch t) {return ReturnTouchState.NOTHING;}
	
	protected virtual void OnTouch_Canceled(Touch t) {}
	
	protected virtual void OnTouch_Ended(Touch t) {}
	
	protected virtual ReturnTouchState OnTouch_Exists(Touch t) {return ReturnTouchState.NOTHING;}
	
	protected virtual void OnTouch_Finish(Touch t) {}
	
	protected override void _Update_Event() {
		base._Update_Event();
		// If UpdateTouch is also called while this flag is set, the check runs twice in that
		// frame.
		if(_activeTouch) {
			_TouchCheck();
		}
	}
	
	void _TouchCheck() {
		foreach(Touch touch in touches) {
			switch(touch.phase) {
				case TouchPhase.Began:
					if(OnTouch_Began(touch) == ReturnTouchState.ADD_WATCH) {
						_touchIds.Add(touch.fingerId);
					}
					break;
				
				case TouchPhase.Moved:
					// The non-short-circuit | calls OnTouch_Exists for every moved touch, watched
					// or not, while OnTouch_Moved runs only for watched fingers; either returning
					// REMOVE_WATCH stops the watch.
					if((_touchIds.Contains(touch.fingerId) && OnTouch_Moved(touch) == ReturnTouchState.REMOVE_WATCH) |
						OnTouch_Exists(touch) == ReturnTouchState.REMOVE_WATCH) {
						_touchIds.Remove(touch.fingerId);
					}
					break;
				
				case TouchPhase.Stationary:
					if((_touchIds.Contains(touch.fingerId) && OnTouch_Stationary(touch) == ReturnTouchState.REMOVE_WATCH) |
						OnTouch_Exists(touch) == ReturnTouchState.REMOVE_WATCH) {
						_touchIds.Remove(touch.fingerId);
					}
					break;
				
				case TouchPhase.Canceled:
					// Unwatched fingers get no callbacks; watched ones get Canceled, then Finish,
					// and are removed afterward.
					if(_touchIds.Contains(touch.fingerId)) {
						OnTouch_Canceled(touch);
						OnTouch_Finish(touch);
						_touchIds.Remove(touch.fingerId);
					}
					break;
				
				case TouchPhase.Ended:
					if(_touchIds.Contains(touch.fingerId)) {
						OnTouch_Ended(touch);
						OnTouch_Finish(touch);
						_touchIds.Remove(touch.fingerId);
					}
					break;
			}
		}
	}
}
