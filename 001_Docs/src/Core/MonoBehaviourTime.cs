/*
 * Adds delegate timers on top of the cached behaviour. The Invoke and GapInvoke overloads queue a
 * CallDetail in _timers, and each _LateUpdate_Event counts every entry down and fires those whose
 * time has fallen below zero. The countdown subtracts Time.deltaTime when useTimeScale is set;
 * otherwise it subtracts the real interval a Stopwatch measured since the previous pass. An entry
 * is removed before its callback runs, and the loop re-reads Count, so a timer queued by a
 * callback is visited in the same pass.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Diagnostics;

public class MonoBehaviourTime : MonoBehaviourCache {
	
	float _deltaTime;
	
	List<CallDetail> _timers = new List<CallDetail>();
	Stopwatch _watch = new Stopwatch();

	/// <summary>
	/// A gap of 0 fires only once a later pass has pushed the time below zero, because the check is
	/// time &lt; 0 rather than &lt;= 0.
	/// </summary>
	public void GapInvoke(Action<object> callback, object userData) 
	{ _LateCall(0f, callback, userData, true); }

	public void GapInvoke(Action callback)
	{ _LateCall(0f, callback, null, false); }

	public void Invoke(Action callback, float time)
	{ _LateCall(time, callback, null, true); }

	public void Invoke(Action<object> callback, object userData, float time) 
	{ _LateCall(time, callback, userData, true);}

	public void Invoke(Action callback, float time, bool useTimeScale) 
	{ _LateCall(time, callback, null, useTimeScale); }

	public void Invoke(Action<object> callback, object userData, float time, bool useTimeScale) 
	{ _LateCall(time, callback, userData, useTimeScale); }
	
	/// <summary>
	/// Matches by delegate equality, so a new delegate for the same method and target counts as
	/// queued.
	/// </summary>
	public bool IsInvoke(Action callback) {
		for(int i = 0; i < _timers.Count; i++) {
			if(_timers[i].callback == callback) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Also cancels Unity's own string-based invokes through base, then drops every queued timer.
	/// </summary>
	public void CancelInvoke() {
		try {base.CancelInvoke();}finally{}
		_timers = new List<CallDetail>();
	}
	
	public void CancelInvoke(Action callback) {
		_BreakLateCall(callback);
	}
	
	public void CancelInvoke(Action<object> callback) {
		_BreakLateCall(callback);
	}
	
	class CallDetail {
		public float time = 0;
		public object userData = null;
		public Delegate callback = null;
		public bool useTimeScale = false;
		
		public CallDetail(float time, Delegate callback, object userData, bool useTimeScale) {
			this.time = time;
			this.userData = userData;
			this.callback = callback;
			this.useTimeScale = useTimeScale;
		}
	}
	
	void _LateCall(float time, Delegate callback, object userData, bool useTimeScale) {
		_timers.Add(new CallDetail(time, callback, userData, useTimeScale));
	}
	
	/// <summary>
	/// Removes only the first matching entry and throws ArgumentException when none matches.
	/// </summary>
	void _BreakLateCall(Delegate callback) {
		for(int i = 0; i < _timers.Count; i++) {
			if(_timers[i].callback.Equals(callback)) {
				_timers.RemoveAt(i);
				return;
			}
		}
		throw new ArgumentException(string.Format("Don't find callback: {0}", callback));
	}
	
	protected override void _LateUpdate_Event () {
		base._LateUpdate_Event ();
		
		// Converts the milliseconds since the watch restarted at the end of the previous pass to
		// seconds. For example, 16 ms gives 0.016. On the first pass the watch has not started
		// yet, so this is 0.
		_deltaTime = _watch.ElapsedMilliseconds / 1000f;
		
		for(int i = 0; i < _timers.Count; i++) {
			if(_timers[i].time < 0) {
				object deleg = _timers[i].callback;
				object userData = _timers[i].userData;
				// The post-decrement keeps i on the entry that shifted into this slot.
				_timers.RemoveAt(i--);
				// Any callback that is not an Action is cast to Action<object> and receives its
				// userData.
				if(deleg is Action) {
					((Action)deleg)();
				}else {
					((Action<object>)deleg)(userData);
				}
			}else {
				// With a real interval of 0.02 s, a 0.05 s timer goes 0.05, 0.03, 0.01, -0.01 and
				// fires on the fifth pass.
				_timers[i].time -= _timers[i].useTimeScale ? Time.deltaTime : deltaTime;
			}
		}
		// Restarting here makes the next pass measure the time since this one.
		_watch.Reset();
		_watch.Start();
	}
	
	public float deltaTime {
		get {return _deltaTime;}
	}
}
