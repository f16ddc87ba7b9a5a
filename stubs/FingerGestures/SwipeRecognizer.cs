// Stand-in for FingerGestures' SwipeRecognizer (FingerGestures v3 plug-in, not available here): a press released after
// moving at least MinDistance pixels at MinVelocity pixels per second or faster (within MaxDuration seconds) is a swipe;
// its direction is the dominant axis of the move.
using UnityEngine;

public class SwipeRecognizer : GestureRecognizerTS<SwipeGesture>
{
	public float MinDistance = 40f;
	public float MinVelocity = 150f;
	public float MaxDuration = 1f;

	Vector2 _startPos;
	float _startTime;

	protected override void PointerDown(Vector2 pos, float time)
	{
		_startPos = pos;
		_startTime = time;
	}

	protected override void PointerHeld(Vector2 pos, bool moved, float time)
	{
	}

	protected override void PointerUp(Vector2 pos, float time)
	{
		Vector2 move = pos - _startPos;
		float duration = Mathf.Max(time - _startTime, 0.001f);
		float velocity = move.magnitude / duration;
		if (move.magnitude < MinDistance || velocity < MinVelocity || duration > MaxDuration) return;
		SwipeGesture g = new SwipeGesture();
		g.Position = pos;
		g.StartPosition = _startPos;
		g.Fingers = new FingerList(new FingerGestures.Finger(true));
		g.Move = move;
		g.Velocity = velocity;
		if (Mathf.Abs(move.x) >= Mathf.Abs(move.y))
			g.Direction = move.x > 0 ? FingerGestures.SwipeDirection.Right : FingerGestures.SwipeDirection.Left;
		else
			g.Direction = move.y > 0 ? FingerGestures.SwipeDirection.Up : FingerGestures.SwipeDirection.Down;
		Raise(g);
	}
}
