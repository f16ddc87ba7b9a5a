// Stand-in for CameraPathEvent (Camera Path plug-in, not available here): named events with static listeners.
using System;
using System.Collections.Generic;

public static class CameraPathEvent
{
	public const string ANIMATION_FINISHED = "ANIMATION_FINISHED";

	static readonly Dictionary<string, List<Action>> _listeners = new Dictionary<string, List<Action>>();

	public static void AddListener(string eventType, Action handler)
	{
		List<Action> list;
		if (!_listeners.TryGetValue(eventType, out list)) _listeners[eventType] = list = new List<Action>();
		list.Add(handler);
	}

	public static void RemoveListener(string eventType, Action handler)
	{
		List<Action> list;
		if (_listeners.TryGetValue(eventType, out list)) list.Remove(handler);
	}

	public static void Dispatch(string eventType)
	{
		List<Action> list;
		if (!_listeners.TryGetValue(eventType, out list)) return;
		foreach (Action handler in list.ToArray()) handler();
	}
}
