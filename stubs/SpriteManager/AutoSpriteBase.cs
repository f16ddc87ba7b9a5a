// Stand-in for AutoSpriteBase (SpriteManager 2 / EZ GUI, not available here): keeps named animations and plays the
// current one frame by frame in Update at its frame rate (scaled time), forwards or in reverse; when a non-looping
// animation ends it stops and calls the completion delegate. An animation asked for by name (or index) that does not
// exist yet is created with UVAnimation.DefaultFrameCount frames, since the sprite art is missing.
using System.Collections.Generic;
using UnityEngine;

public abstract class AutoSpriteBase : SpriteBase
{
	public delegate void AnimCompleteDelegate(SpriteBase sprite);

	readonly List<UVAnimation> animations = new List<UVAnimation>();

	UVAnimation _curAnim;
	int _frame;
	int _step = 1;
	int _cyclesLeft;
	float _timer;
	bool _animating;
	AnimCompleteDelegate _animCompleteDelegate;

	public UVAnimation GetAnim(string name)
	{
		foreach (UVAnimation anim in animations)
			if (anim.name == name) return anim;
		UVAnimation created = new UVAnimation(name);
		animations.Add(created);
		return created;
	}

	public UVAnimation GetCurAnim()
	{
		return _curAnim;
	}

	public bool IsAnimating()
	{
		return _animating;
	}

	void PlayAnim(UVAnimation anim, int frame)
	{
		_curAnim = anim;
		_step = 1;
		_frame = Mathf.Clamp(frame, 0, anim.GetFrameCount() - 1);
		_cyclesLeft = anim.loopCycles;
		_timer = 0f;
		_animating = true;
	}

	public void PlayAnim(string name, int frame)
	{
		PlayAnim(GetAnim(name), frame);
	}

	public void PlayAnim(string name)
	{
		PlayAnim(GetAnim(name), 0);
	}

	public void PlayAnim(int index)
	{
		while (animations.Count <= index) animations.Add(new UVAnimation("anim" + animations.Count));
		PlayAnim(animations[index], 0);
	}

	public void PlayAnimInReverse(string name)
	{
		UVAnimation anim = GetAnim(name);
		PlayAnim(anim, anim.GetFrameCount() - 1);
		_step = -1;
	}

	// Plays the animation unless it is already the one playing.
	public void DoAnim(UVAnimation anim)
	{
		if (_curAnim == anim && _animating) return;
		PlayAnim(anim, 0);
	}

	public void DoAnim(string name)
	{
		DoAnim(GetAnim(name));
	}

	public void PauseAnim()
	{
		_animating = false;
	}

	public void StopAnim()
	{
		_animating = false;
		_frame = 0;
		_timer = 0f;
	}

	public void SetAnimCompleteDelegate(AnimCompleteDelegate del)
	{
		_animCompleteDelegate = del;
	}

	public void SetFramerate(float fps)
	{
		if (_curAnim != null) _curAnim.framerate = fps;
	}

	public void Update()
	{
		if (!_animating || _curAnim == null || _curAnim.framerate <= 0f) return;
		_timer += Time.deltaTime;
		float frameTime = 1f / _curAnim.framerate;
		while (_animating && _timer >= frameTime)
		{
			_timer -= frameTime;
			int next = _frame + _step;
			if (next >= 0 && next < _curAnim.GetFrameCount())
			{
				_frame = next;
				continue;
			}
			if (_cyclesLeft != 0)
			{
				if (_cyclesLeft > 0) _cyclesLeft--;
				_frame = _step > 0 ? 0 : _curAnim.GetFrameCount() - 1;
				continue;
			}
			_animating = false;
			if (_animCompleteDelegate != null) _animCompleteDelegate(this);
			break;
		}
	}
}
