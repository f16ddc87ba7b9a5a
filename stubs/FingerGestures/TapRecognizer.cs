// Stand-in for FingerGestures' TapRecognizer (FingerGestures v3 plug-in, not available here): a press released within
// MaxDuration seconds and MoveTolerance pixels is a tap; RequiredTaps taps each within MaxDelayBetweenTaps of the last
// (and near the first) raise one TapGesture (RequiredTaps = 2 for a double tap).
using UnityEngine;

public class TapRecognizer : GestureRecognizerTS<TapGesture>
{
	public int RequiredTaps = 1;
	public float MaxDuration = 0.5f;
	public float MoveTolerance = 20f;
	public float MaxDelayBetweenTaps = 0.3f;

	Vector2 _downPos, _firstPos;
	float _downTime, _lastTapTime;
	bool _failed;
	int _taps;

	protected override void PointerDown(Vector2 pos, float time)
	{
		if (_taps > 0 && (time - _lastTapTime > MaxDelayBetweenTaps || (pos - _firstPos).magnitude > MoveTolerance))
			_taps = 0;
		if (_taps == 0) _firstPos = pos;
		_downPos = pos;
		_downTime = time;
		_failed = false;
	}

	protected override void PointerHeld(Vector2 pos, bool moved, float time)
	{
		if ((pos - _downPos).magnitude > MoveTolerance || time - _downTime > MaxDuration) _failed = true;
	}

	protected override void PointerUp(Vector2 pos, float time)
	{
		if (_failed || time - _downTime > MaxDuration || (pos - _downPos).magnitude > MoveTolerance)
		{
			_taps = 0;
			return;
		}
		_taps++;
		_lastTapTime = time;
		if (_taps < RequiredTaps) return;
		_taps = 0;
		TapGesture g = new TapGesture();
		g.Position = pos;
		g.StartPosition = _firstPos;
		g.Fingers = new FingerList(new FingerGestures.Finger(false));
		Raise(g);
	}

	protected override void PointerIdle(float time)
	{
		if (_taps > 0 && time - _lastTapTime > MaxDelayBetweenTaps) _taps = 0;
	}
}
