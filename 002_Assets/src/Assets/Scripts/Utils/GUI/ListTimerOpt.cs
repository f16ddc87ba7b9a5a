/*
 * Bundles a delay, a callback with its user data, and whether the delay follows time scale.
 */
using System;

[Serializable]
public class ListTimerOpt
{
	public float time;
	public object userData;
	public Action<object> callback;
	public bool useTimeScale;

	public ListTimerOpt(float time, Action<object> callback, object userData, bool useTimeScale)
	{
		this.time = time;
		this.userData = userData;
		this.callback = callback;
		this.useTimeScale = useTimeScale;
	}
}
