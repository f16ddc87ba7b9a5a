// Stand-in for FingerGestures' DragRecognizer (FingerGestures v3 plug-in, not available here): once a pressed finger
// moves more than MoveTolerance pixels the drag is Started, then Updated every frame while held (Fingers[0].IsMoving
// tells whether it moved that frame) and Ended on release.
using UnityEngine;

public class DragRecognizer : GestureRecognizerTS<DragGesture>
{
	public float MoveTolerance = 10f;

	Vector2 _startPos;
	bool _active;

	protected override void PointerDown(Vector2 pos, float time)
	{
		_startPos = pos;
		_active = false;
	}

	protected override void PointerHeld(Vector2 pos, bool moved, float time)
	{
		if (_active)
			Send(ContinuousGesturePhase.Updated, pos, moved);
		else if ((pos - _startPos).magnitude > MoveTolerance)
		{
			_active = true;
			Send(ContinuousGesturePhase.Started, pos, true);
		}
	}

	protected override void PointerUp(Vector2 pos, float time)
	{
		if (!_active) return;
		_active = false;
		Send(ContinuousGesturePhase.Ended, pos, false);
	}

	void Send(ContinuousGesturePhase phase, Vector2 pos, bool moving)
	{
		DragGesture g = new DragGesture();
		g.Phase = phase;
		g.Position = pos;
		g.StartPosition = _startPos;
		g.Fingers = new FingerList(new FingerGestures.Finger(moving));
		Raise(g);
	}
}
