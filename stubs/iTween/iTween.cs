// Stand-in for iTween (iTween tweening plug-in, not available here): only position shaking. ShakePosition adds an
// iTween component to the object that offsets its position by a random amount (up to `amount` on each axis, fading
// out) for `time` seconds and then takes its offset back; Stop ends every shake on the object at once.
using UnityEngine;

public class iTween : MonoBehaviour
{
	Vector3 _amount;
	float _time;
	float _elapsed;
	Vector3 _applied;
	bool _stopped;

	// Real iTween warms itself up on the object here; the stand-in needs nothing.
	public static void Init(GameObject target)
	{
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween._amount = amount;
		tween._time = time;
	}

	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>())
			tween.Finish();
	}

	public void Update()
	{
		if (_stopped) return;
		_elapsed += Time.deltaTime;
		if (_elapsed >= _time)
		{
			Finish();
			return;
		}
		float fade = 1f - _elapsed / _time;
		Vector3 offset = new Vector3(
			Random.Range(-_amount.x, _amount.x) * fade,
			Random.Range(-_amount.y, _amount.y) * fade,
			Random.Range(-_amount.z, _amount.z) * fade);
		transform.position = transform.position - _applied + offset;
		_applied = offset;
	}

	void Finish()
	{
		if (_stopped) return;
		_stopped = true;
		transform.position = transform.position - _applied;
		_applied = Vector3.zero;
		Destroy(this);
	}
}
