/*
 * Splits Unity's Awake, Start, Update and LateUpdate into a virtual _X_Event hook plus an optional
 * method named OnAwake, OnStart, OnUpdate or OnLateUpdate found by reflection. Each callback runs
 * the hook first, then the found method if any.
 */
using UnityEngine;
using System;
using System.Reflection;
using System.CodeDom;

public class MonoBehaviourSplit : MonoBehaviour {
	
	Action _OnAwake;
	Action _OnStart;
	
	Action _OnUpdate;
	Action _OnLateUpdate;
	
	protected Action _GetAction(string name) {
		var method = GetType().GetMethod(name,
			BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if(method != null) {
			// throwOnBindFailure is true, so a found method that isn't parameterless and void
			// throws here.
			return (Action)Delegate.CreateDelegate(typeof(Action), this, method, true);
		}
		return null;
	}
	
	#region public method
	
	#endregion
	
	#region unity callback method
	void Awake() {
		// Looked up once on the runtime type so the per-frame callbacks use no reflection.
		_OnAwake = _GetAction("OnAwake");
		_OnStart = _GetAction("OnStart");
		_OnUpdate = _GetAction("OnUpdate");
		_OnLateUpdate = _GetAction("OnLateUpdate");

		_Awake_Event();
		
		if(_OnAwake != null) {
			_OnAwake();
		}
	}
	
	void Start() {
		_Start_Event();
		if(_OnStart != null) {
			_OnStart();
		}
	}
	
	void Update() {
		_Update_Event();
		if(_OnUpdate != null) {
			_OnUpdate();
		}
	}
	
	void LateUpdate() {
		_LateUpdate_Event();
		if(_OnLateUpdate != null) {
			_OnLateUpdate();
		}
	}
	#endregion
	
	#region unity event method
	
	protected virtual void _Awake_Event() {}
	protected virtual void _Start_Event() {}
	
	protected virtual void _Update_Event() {}
	protected virtual void _LateUpdate_Event() {}
	
	#endregion
}
