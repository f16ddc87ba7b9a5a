// Stand-in for FingerGestures' GestureRecognizer / GestureRecognizerTS<T> (FingerGestures v3 plug-in, not available
// here): a component that reads the host's input each Update (the first touch, or the left mouse button when there are
// no touches) and raises OnGesture when its subclass recognises a gesture.
using UnityEngine;

public abstract class GestureRecognizer : MonoBehaviour
{
	bool _wasDown;
	Vector2 _lastPos;

	public void Update()
	{
		bool down;
		Vector2 pos;
		if (Input.touchCount > 0)
		{
			Touch t = Input.GetTouch(0);
			pos = t.position;
			down = t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled;
		}
		else
		{
			Vector3 m = Input.mousePosition;
			pos = new Vector2(m.x, m.y);
			down = Input.GetMouseButton(0);
		}
		float now = Time.realtimeSinceStartup;
		if (down && !_wasDown) PointerDown(pos, now);
		else if (down) PointerHeld(pos, pos != _lastPos, now);
		else if (_wasDown) PointerUp(Input.touchCount > 0 ? pos : _lastPos, now);
		else PointerIdle(now);
		_wasDown = down;
		_lastPos = pos;
	}

	protected abstract void PointerDown(Vector2 pos, float time);
	protected abstract void PointerHeld(Vector2 pos, bool moved, float time);
	protected abstract void PointerUp(Vector2 pos, float time);
	protected virtual void PointerIdle(float time) { }
}

public abstract class GestureRecognizerTS<T> : GestureRecognizer where T : Gesture, new()
{
	public delegate void GestureEventHandler(T gesture);

	public event GestureEventHandler OnGesture;

	protected void Raise(T gesture)
	{
		if (OnGesture != null) OnGesture(gesture);
	}
}
