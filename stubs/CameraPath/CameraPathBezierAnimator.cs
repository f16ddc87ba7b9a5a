// Stand-in for CameraPathBezierAnimator (Camera Path plug-in, not available here): Play() moves animationTarget along
// the path over pathTime seconds of real time (pathTime may change while playing; the game plays the fly-over while
// paused, Time.timeScale 0) and then dispatches CameraPathEvent.ANIMATION_FINISHED. The path points are this transform's children in order, joined by straight
// lines (no bezier handles here); with no children the target is not moved and only the time runs.
using System.Collections.Generic;
using UnityEngine;

public class CameraPathBezierAnimator : MonoBehaviour
{
	public Transform animationTarget;
	public float pathTime = 10f;

	bool _playing;
	float _progress;
	float _last;

	public void Play()
	{
		_playing = true;
		_progress = 0f;
		_last = Time.realtimeSinceStartup;
		MoveTarget(0f);
	}

	public void Update()
	{
		if (!_playing) return;
		float dt = Time.realtimeSinceStartup - _last;
		_last = Time.realtimeSinceStartup;
		_progress = pathTime > 0f ? Mathf.Clamp01(_progress + dt / pathTime) : 1f;
		MoveTarget(_progress);
		if (_progress < 1f) return;
		_playing = false;
		CameraPathEvent.Dispatch(CameraPathEvent.ANIMATION_FINISHED);
	}

	void MoveTarget(float t)
	{
		if (animationTarget == null || transform.childCount == 0) return;
		List<Vector3> points = new List<Vector3>();
		for (int i = 0; i < transform.childCount; i++) points.Add(transform.GetChild(i).position);
		float length = 0f;
		for (int i = 1; i < points.Count; i++) length += (points[i] - points[i - 1]).magnitude;
		float along = t * length;
		for (int i = 1; i < points.Count; i++)
		{
			float seg = (points[i] - points[i - 1]).magnitude;
			if (along <= seg && seg > 0f)
			{
				animationTarget.position = points[i - 1] + (points[i] - points[i - 1]) * (along / seg);
				return;
			}
			along -= seg;
		}
		animationTarget.position = points[points.Count - 1];
	}
}
