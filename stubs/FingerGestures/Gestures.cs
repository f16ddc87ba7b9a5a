// Stand-in for FingerGestures' gesture classes Gesture, ContinuousGesture, ContinuousGesturePhase, TapGesture,
// DragGesture and SwipeGesture (FingerGestures v3 plug-in, not available here): what a recognizer reports.
using UnityEngine;

public abstract class Gesture
{
	// Screen position (pixels) of the finger when the event is raised, and where the gesture began.
	public Vector2 Position { get; internal set; }
	public Vector2 StartPosition { get; internal set; }
	public FingerList Fingers { get; internal set; }
}

public enum ContinuousGesturePhase
{
	None,
	Started,
	Updated,
	Ended,
}

public abstract class ContinuousGesture : Gesture
{
	public ContinuousGesturePhase Phase { get; internal set; }
}

public class TapGesture : Gesture
{
}

public class DragGesture : ContinuousGesture
{
}

public class SwipeGesture : Gesture
{
	// Move: end minus start position (pixels); Velocity: pixels per second over the swipe.
	public Vector2 Move { get; internal set; }
	public FingerGestures.SwipeDirection Direction { get; internal set; }
	public float Velocity { get; internal set; }
}
