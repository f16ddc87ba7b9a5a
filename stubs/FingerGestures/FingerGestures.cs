// Stand-in for FingerGestures (FingerGestures v3 plug-in, not available here): the swipe directions and the finger
// record that gestures carry.
public static class FingerGestures
{
	public enum SwipeDirection
	{
		None = 0,
		Right = 1,
		Left = 2,
		Up = 4,
		Down = 8,
	}

	public class Finger
	{
		internal Finger(bool isMoving)
		{
			IsMoving = isMoving;
		}

		// True when the finger moved during the frame the gesture event was raised in.
		public bool IsMoving { get; private set; }
	}
}
