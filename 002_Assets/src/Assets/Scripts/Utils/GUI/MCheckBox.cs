/*
 * Wraps a movie clip as a toggle: each click flips isCheck, plays a tap sound and raises check.
 * The setter plays the check or uncheck frame range only when the state actually changes. _React
 * adds or removes the single click listener.
 */
using System;
using pumpkin.events;
using pumpkin.display;

[Serializable]
public class MCheckBox : MovieClipGUI
{
	public System.Action<MCheckBox, pumpkin.events.MouseEvent> check;
	private bool _isCheck;
	public MCheckBox(pumpkin.display.MovieClip mc, string name, PageGUI page)
	{
		_mc = mc;
		_page = page;
		_name = name;
		mc.buttonMode = true;
		_page.AddElement(this);
		// _isCheck starts false, so the uncheck animation is played directly to match it before
		// input is enabled.
		Uncheck();
		_React(true);
	}
	public static MCheckBox SafeCreate(pumpkin.display.MovieClip mc, string name, PageGUI page, bool isCanDublicate = false)
	{
		if(mc != null)
		{
			if(string.IsNullOrEmpty(name)) 
				name = mc.name;
			if(!isCanDublicate && page.ContainsElement(name))
				page.GetElement(name).Dispose();
			return new MCheckBox(mc, name, page);
		}
		else	return null;
	}
	private void _Event_Click(CEvent e)
	{
		if(_page.isBlock) return;
		// The state flips before check runs, so the callback sees the new value.
		isCheck = !isCheck;
		_page.PlaySoundSfx("Sounds/sfx/effects/tap_wav");
		if(check != null) check(this, (MouseEvent)e);
	}
	protected virtual void _SetState(bool st)
	{
		if(st) Check();
		else Uncheck();
	}
	public virtual void Uncheck()
	{
		_page.BreakPlay(_mc);
		_page.PlayFromTo(_mc, "uncheck", "check");
	}
	public virtual void Check()
	{
		_page.BreakPlay(_mc);
		_page.PlayFromTo(_mc, "check", "_END");
	}
	protected virtual void _React(bool val)
	{
		if(_react == val)
			return;
		_react = val;
		if(val)
		{
			if(!_mc.hasEventListener(MouseEvent.CLICK))
				_mc.addEventListener(MouseEvent.CLICK, _Event_Click);
		}
		else
		{
			if(_mc.hasEventListener(MouseEvent.CLICK))
				_mc.removeEventListener(MouseEvent.CLICK, _Event_Click);
		}
	}
	public virtual bool isCheck
	{
		get { return _isCheck; }
		set 
		{
			if(_isCheck != value)
			{
				_isCheck = value;
				_SetState(_isCheck);
			}
		}
	}
	public override void Dispose()
	{
		_React(false);
		_page.RemoveElement(this);
	}
}
