// Stand-in for FingerGestures' FingerList (FingerGestures v3 plug-in, not available here): the fingers of a gesture.
using System.Collections.Generic;

public class FingerList
{
	readonly List<FingerGestures.Finger> _fingers = new List<FingerGestures.Finger>();

	internal FingerList(params FingerGestures.Finger[] fingers)
	{
		_fingers.AddRange(fingers);
	}

	public FingerGestures.Finger this[int index]
	{
		get { return _fingers[index]; }
	}
}
