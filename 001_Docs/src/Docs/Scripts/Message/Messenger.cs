/*
 * Keeps a listener list per channel and delivers each message synchronously, in registration
 * order, before Send returns. Send walks a snapshot of the list, so handlers can add or remove
 * listeners during delivery: removed ones are skipped and destroyed ones are pruned. Component
 * listeners are called through reflection, and GameObject listeners through SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

// Delivers each Message to the listeners of its channel: a Component listener gets the call
// "_" + message class name less "Message" (MessageOnScorePrey -> _OnScorePrey) on itself,
// a GameObject listener gets it through SendMessage, so every component on it hears it.
public class Messenger {
	public static readonly Messenger instance = new Messenger();
	
	private readonly Dictionary<string, List<Object>> _listeners = new Dictionary<string, List<Object>>();
	
	public void Listen(string channel, Component listener) {
		_Add(channel, listener);
	}
	
	public void Listen(string channel, GameObject listener) {
		_Add(channel, listener);
	}
	
	public void StopListen(string channel, GameObject listener) {
		List<Object> list;
		if (_listeners.TryGetValue(channel, out list))
			list.RemoveAll(l => object.ReferenceEquals(l, listener));
	}
	
	public void Send(string channel, Message msg) {
		List<Object> list;
		if (!_listeners.TryGetValue(channel, out list)) return;
		string methodName = "_" + _HandlerName(msg);
		foreach (Object listener in list.ToArray()) {
			if (listener == null) {
				list.RemoveAll(l => object.ReferenceEquals(l, listener));
				continue;
			}
			// A listener removed by an earlier handler in this Send is skipped; one added during
			// it waits for the next Send.
			if (!list.Exists(l => object.ReferenceEquals(l, listener))) continue;
			GameObject go = listener as GameObject;
			if (go != null)
				go.SendMessage(methodName, msg, SendMessageOptions.DontRequireReceiver);
			else
				_Call((Component)listener, methodName, msg);
		}
	}
	
	private static string _HandlerName(Message msg) {
		string name = msg.GetType().Name;
		// MessageOnRam gives OnRam; a class name without the prefix is used whole.
		return name.StartsWith("Message") ? name.Substring("Message".Length) : name;
	}
	
	private void _Add(string channel, Object listener) {
		if (listener == null) return;
		List<Object> list;
		if (!_listeners.TryGetValue(channel, out list)) {
			list = new List<Object>();
			_listeners[channel] = list;
		}
		// Destroyed entries are pruned first, and listening twice keeps one entry.
		list.RemoveAll(l => l == null);
		foreach (Object l in list)
			if (object.ReferenceEquals(l, listener)) return;
		list.Add(listener);
	}
	
	private static void _Call(Component target, string methodName, Message msg) {
		// Walking BaseType with DeclaredOnly also finds private handlers on base classes,
		// searching the most derived class first.
		const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		for (System.Type t = target.GetType(); t != null; t = t.BaseType) {
			foreach (MethodInfo m in t.GetMethods(flags)) {
				if (m.Name != methodName) continue;
				ParameterInfo[] ps = m.GetParameters();
				object[] args;
				// Only the first method of that name that takes this message's type or no
				// parameters is called; other overloads are skipped.
				if (ps.Length == 1 && ps[0].ParameterType.IsInstanceOfType(msg)) args = new object[] { msg };
				else if (ps.Length == 0) args = new object[0];
				else continue;
				try {
					m.Invoke(target, args);
				} catch (TargetInvocationException e) {
					// Rethrows the handler's own exception with its stack trace, so the listeners
					// after it miss this message.
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return;
			}
		}
	}
}
