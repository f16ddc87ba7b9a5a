/*
 * Shows how far an angle (angleCurrentY) is from a target value (val) by sliding a track clip
 * inside a back clip. On each enter-frame event, the signed degree difference is corrected for
 * wrap-around at ±180 and scaled so that 45 degrees reaches the end of travel. The track then
 * eases toward that offset from the center child's position. A click only plays a tap sound and
 * raises click.
 */
using UnityEngine;
using System;
using pumpkin.events;
using pumpkin.display;

[Serializable]
public class MCalibrateBox : MovieClipGUI
{
	public Action<MCalibrateBox, MouseEvent> click;
	public Action<MCalibrateBox, CEvent> enterFrame;
	/// <summary>
	/// This is the height of the track clip; travel on each side of center is half of back.height
	/// minus this value.
	/// </summary>
	public float heightTrack = 75f;
	private float _value;
	private MovieClip _track;
	private MovieClip _back;
	private Vector2 _posCenter;
	private float _velocity;
	private float _angleCurrentY;

	public MCalibrateBox(MovieClip mc, string name, PageGUI page)
	{
		_mc = mc;
		_page = page;
		_name = name;
		mc.buttonMode = true;
		_page.AddElement(this);
		_track = mc.getChildByName("track") as MovieClip;
		_back = mc.getChildByName("back") as MovieClip;
		MovieClip center = mc.getChildByName("center") as MovieClip;
		// center is read once and its position becomes the track's rest point. The constructor
		// needs track, back and center children.
		_posCenter = new Vector2(center.x, center.y);
		_React(true);
	}

	public static MCalibrateBox SafeCreate(MovieClip mc, string name, PageGUI page, bool isCanDublicate)
	{
		if (mc != null)
		{
			if (string.IsNullOrEmpty(name))
				name = mc.name;
			if (!isCanDublicate && page.ContainsElement(name))
				page.GetElement(name).Dispose();
			return new MCalibrateBox(mc, name, page);
		}
		else
			return null;
	}

	private void _Event_Click(CEvent e)
	{
		if (_page.isBlock)
			return;
		_page.PlaySoundSfx("Sounds/sfx/effects/tap_wav");
		if (click != null)
			click(this, (MouseEvent)e);
	}

	private void _Event_EnterFrame(CEvent e)
	{
		if (_page.isBlock)
			return;
		if (enterFrame != null)
			enterFrame(this, e);
		float osY = 0f;
		float offset = 45f;
		// Wrap fix: with current -170 and val 170, the raw difference 340 becomes -20. osY is then
		// -20/45 ≈ -0.44 instead of clamping to 1.
		if (_angleCurrentY > -180 && _angleCurrentY < -90 && val > 90 && val < 180)
			osY = (val - _angleCurrentY - 360) / offset;
		else if (_angleCurrentY > 90 && _angleCurrentY < 180 && val > -180 && val < -90)
			osY = (val - _angleCurrentY + 360) / offset;
		else
			osY = (val - _angleCurrentY) / offset;
		// Example: back.height 275 leaves (275-75)/2 = 100 units of travel, so osY -0.44 gives
		// trackY 44 along +y from center.
		float trackY = -Mathf.Clamp(osY, -1f, 1f) * (_back.height - heightTrack) / 2;
		// _velocity carries SmoothDamp's state across frames. The step is 1.2 times the page's
		// delta time, with 0.3 smooth time and speed capped at 100.
		_track.y = Mathf.SmoothDamp(_track.y, trackY + _posCenter.y, ref _velocity, 0.3f, 100f, _page.deltaTime * 1.2f);
	}

	protected virtual void _React(bool val)
	{
		if (_react == val)
			return;
		_react = val;
		if (val)
		{
			if (!_mc.hasEventListener(MouseEvent.CLICK))
				_mc.addEventListener(MouseEvent.CLICK, _Event_Click);
			if (!_mc.hasEventListener(CEvent.ENTER_FRAME))
				_mc.addEventListener(CEvent.ENTER_FRAME, _Event_EnterFrame);
		}
		else
		{
			if (_mc.hasEventListener(MouseEvent.CLICK))
				_mc.removeEventListener(MouseEvent.CLICK, _Event_Click);
			if (_mc.hasEventListener(CEvent.ENTER_FRAME))
				_mc.removeEventListener(CEvent.ENTER_FRAME, _Event_EnterFrame);
		}
	}

	public virtual float angleCurrentY
	{
		get { return _angleCurrentY; }
		set { _angleCurrentY = value; }
	}

	public virtual float val
	{
		get { return _value; }
		set { _value = value; }
	}

	public override void Dispose()
	{
		_React(false);
		_page.RemoveElement(this);
	}
}
