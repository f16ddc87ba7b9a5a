/*
 * Wraps a movie clip as a push button driven by mouse down, up and leave events. A press sets
 * _isDown. Releasing over the clip while _isDown is set plays the release or up animation, fires
 * click with a tap sound, then fires up. Leaving clears _isDown, so no click follows. Each state
 * change stops the clip's current playback and plays a labelled frame range, and _React adds or
 * removes the three listeners. All handlers return early while the page is blocked.
 */
using System;
using pumpkin.events;
using pumpkin.display;

[Serializable]
public class MButton : MovieClipGUI
{
	public Action<MButton, MouseEvent> click;
	public Action<MButton, MouseEvent> up;
	public Action<MButton, MouseEvent> down;
	public Action<MButton, MouseEvent> leave;
	public bool _isDown;

	public MButton(MovieClip mc, string name, PageGUI page)
	{
		_Init(mc, name, page, null);
	}

	public MButton(MovieClip mc, string name, PageGUI page, Action<MButton, MouseEvent> click)
	{
		_Init(mc, name, page, click);
	}

	public static MButton SafeCreate(MovieClip mc, string name, PageGUI page, bool isCanDublicate = false)
	{
		return SafeCreate(mc, name, page, isCanDublicate, null);
	}

	public static MButton SafeCreate(MovieClip mc, string name, PageGUI page, bool isCanDublicate, Action<MButton, MouseEvent> click)
	{
		if (mc != null)
		{
			if (string.IsNullOrEmpty(name))
				name = mc.name;
			// Unless duplicates are allowed, an element already registered under this name is
			// disposed first, so the new button replaces it.
			if (!isCanDublicate && page.ContainsElement(name))
				page.GetElement(name).Dispose();
			return new MButton(mc, name, page, click);
		}
		else
			return null;
	}

	private void _Init(MovieClip mc, string name, PageGUI page, Action<MButton, MouseEvent> click)
	{
		_mc = mc;
		_page = page;
		_name = name;
		this.click = click;
		mc.buttonMode = true;
		_page.AddElement(this);
		// Normal shows the up frame and calls _React(true) to attach the mouse listeners.
		Normal();
	}

	private void _Event_Leave(CEvent e)
	{
		if (_page.isBlock)
			return;
		// Leaving while pressed plays the release range if the clip has one, otherwise the up
		// range.
		if (IsRelease() && _isDown)
			Release();
		else
			Up();
		// Clearing the flag here means a later mouse-up after leaving does nothing.
		_isDown = false;
		if (leave != null)
			leave(this, (MouseEvent)e);
	}

	private void _Event_Down(CEvent e)
	{
		if (_page.isBlock)
			return;
		Down();
		_isDown = true;
		if (down != null)
			down(this, (MouseEvent)e);
	}

	private void _Event_Up(CEvent e)
	{
		if (_page.isBlock)
			return;
		if (_isDown)
		{
			if (IsRelease() && _isDown)
				Release();
			else
				Up();
			// click runs before the up callback, and the flag is reset afterwards.
			if (_isDown)
				_Event_Click(e);
			if (up != null)
				up(this, (MouseEvent)e);
			_isDown = false;
		}
	}

	private void _Event_Click(CEvent e)
	{
		if (_page.isBlock)
			return;
		_page.PlaySoundSfx("Sounds/sfx/effects/tap_wav");
		if (click != null)
			click(this, (MouseEvent)e);
	}

	public virtual void FadeIn()
	{
		_page.BreakPlay(_mc);
		_page.PlayFromTo(_mc, "fadeIn", "up");
		_React(false);
	}

	public virtual void FadeInAct()
	{
		_page.BreakPlay(_mc);
		// Input stays off during the fade and comes back through _Event_FadeInAct once the range
		// finishes; plain FadeIn leaves it off.
		_page.PlayFromTo(_mc, "fadeIn", "up", new Action<MovieClip>(_Event_FadeInAct));
		_React(false);
	}

	public virtual void _Event_FadeInAct(MovieClip arg)
	{
		_React(true);
	}

	public virtual void FadeOut()
	{
		_page.BreakPlay(_mc);
		_page.PlayFromTo(_mc, "fadeOut", "_END");
		_React(false);
	}

	public virtual void Up()
	{
		_page.BreakPlay(_mc);
		_page.PlayFromTo(_mc, "up", "down");
	}

	public virtual void Release()
	{
		_page.BreakPlay(_mc);
		_page.PlayFromTo(_mc, "release", "down");
	}

	public virtual void Down()
	{
		_page.BreakPlay(_mc);
		_page.PlayFromTo(_mc, "down", "fadeOut");
	}

	public virtual void Normal()
	{
		_page.BreakPlay(_mc);
		_mc.gotoAndStop("up");
		_React(true);
	}

	public virtual void Start()
	{
		_page.BreakPlay(_mc);
		_mc.gotoAndStop("start");
		_React(true);
	}

	public virtual bool IsRelease()
	{
		// A clip counts as having a release animation when its release label resolves to a nonzero
		// frame.
		return ((pumpkin.swf.MovieClipPlayer)_mc).getFrameLabel("release") != 0;
	}

	public virtual bool active
	{
		get { return _react; }
		set { _React(value); }
	}

	protected virtual void _React(bool val)
	{
		// Repeated calls with the same state are ignored, and the hasEventListener checks keep a
		// handler from being registered twice.
		if (_react == val)
			return;
		_react = val;
		if (val)
		{
			if (!_mc.hasEventListener(MouseEvent.MOUSE_DOWN))
				_mc.addEventListener(MouseEvent.MOUSE_DOWN, _Event_Down);
			if (!_mc.hasEventListener(MouseEvent.MOUSE_UP))
				_mc.addEventListener(MouseEvent.MOUSE_UP, _Event_Up);
			if (!_mc.hasEventListener(MouseEvent.MOUSE_LEAVE))
				_mc.addEventListener(MouseEvent.MOUSE_LEAVE, _Event_Leave);
		}
		else
		{
			if (_mc.hasEventListener(MouseEvent.MOUSE_DOWN))
				_mc.removeEventListener(MouseEvent.MOUSE_DOWN, _Event_Down);
			if (_mc.hasEventListener(MouseEvent.MOUSE_UP))
				_mc.removeEventListener(MouseEvent.MOUSE_UP, _Event_Up);
			if (_mc.hasEventListener(MouseEvent.MOUSE_LEAVE))
				_mc.removeEventListener(MouseEvent.MOUSE_LEAVE, _Event_Leave);
		}
	}

	public override void Dispose()
	{
		// Listeners are removed before the element leaves the page, so no event reaches a removed
		// button.
		_React(false);
		_page.RemoveElement(this);
	}
}
