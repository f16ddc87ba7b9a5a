/*
 * Turns a movie clip with "track", "trackStart" and "trackEnd" children into a slider valued 0 to
 * 1. Mouse down starts a drag, move updates the value while dragging, and up or leave ends it;
 * every handler does nothing while the page is blocked. Values go through the val setter, which
 * clamps, skips unchanged values, then moves the track between the end points and raises change.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

[System.Serializable]
public class MScrollBar : MovieClipGUI
{
    public System.Action<MScrollBar> change;
    public System.Action<MScrollBar> up;
    public System.Action<MScrollBar> down;
    public System.Action<MScrollBar> leave;
    public System.Action<MScrollBar> enter;

    private float _value = 0;
    
    private MovieClip _track;
    
    private Vector2 _posStart;
    private Vector2 _posEnd;

    /// <summary>
    /// True between mouse down and the next up or leave; move only updates the value while it is
    /// set.
    /// </summary>
    private bool _drag = false;
    
	public MScrollBar( MovieClip mc, string name, PageGUI page, System.Action<MScrollBar> change )
    {
    	_mc = mc;
    	_page = page;
    	_name = name;
    	this.change = change;
    	
        mc.buttonMode = true;
        _page.AddElement(this);
        
        _track = mc.getChildByName("track") as MovieClip;
        // Stops the track's timeline; the handlers below switch it between the "down" and "up"
        // frames.
        _track.stop();
        MovieClip trackStart = mc.getChildByName("trackStart") as MovieClip;
        MovieClip trackEnd = mc.getChildByName("trackEnd") as MovieClip;
        _posStart = new Vector2(trackStart.x, trackStart.y);
        _posEnd = new Vector2(trackEnd.x, trackEnd.y);
		
		// _react starts false, so this call attaches the four mouse listeners.
		_React(true);
    }
	
	static public MScrollBar SafeCreate( MovieClip mc, string name, PageGUI page, bool isCanDublicate )
    {
		return SafeCreate(mc, name, page, isCanDublicate, null);
	}

	static public MScrollBar SafeCreate( MovieClip mc, string name, PageGUI page, bool isCanDublicate, System.Action<MScrollBar> change )
	{
		if( mc != null )
		{
			if( string.IsNullOrEmpty( name ) ) name = mc.name;
			// Unless duplicates are allowed, an element already under this name is disposed before
			// the new one is made.
			if( !isCanDublicate && page.ContainsElement(name) ) page.GetElement(name).Dispose();
			return new MScrollBar(mc, name, page, change);
		}
		return null;
	}
	
    void _Event_Down(MouseEvent e)
    {
        if (_page.isBlock) return;
        
        _drag = true;
        // Jumps the value to the press point before any movement.
        _CalVal();
        _track.gotoAndStop("down");
        if (down != null) down(this);
    }
    void _Event_Up(MouseEvent e)
    {
        if (_page.isBlock) return;
        _page.PlaySoundSfx("Sounds/sfx/effects/tap_wav");
        
        _drag = false;
        _track.gotoAndStop("up");
        if (up != null) up(this);
    }
    /// <summary>
    /// Ends the drag like up, but without the tap sound or the up callback.
    /// </summary>
    void _Event_Leave(MouseEvent e)
    {
        if (_page.isBlock) return;
        
        _drag = false;
        _track.gotoAndStop("up");
        if (leave != null) leave(this);
    }
    void _Event_Move(MouseEvent e)
    {
        if (_page.isBlock) return;
        if (_drag) _CalVal();
    }

    protected virtual void _CalVal()
    {
        // Only x is used and the width cancels: value = (mouseX - _posStart.x) / (-2 *
        // _posStart.x), so with _posStart.x = -90, mouseX -90 gives 0 and 90 gives 1.
        float startX = _posStart.x + _mc.width / 2;
        val = ( _mc.mouseX + _mc.width / 2 - startX) / (_mc.width - startX * 2);
    }
    protected virtual void _SetValue(float val)
    {
        // Places the track on the line between the end points, e.g. 0.5 at the midpoint.
        _track.x = Mathf.Lerp(_posStart.x, _posEnd.x, val);
        _track.y = Mathf.Lerp(_posStart.y, _posEnd.y, val);

        if (change != null) change(this);
    }
    protected virtual void _React(bool val)
    {
        // Returns when already in the requested state.
        if (_react == val) return;
        _react = val;

        if (val)
        {
            if (!_mc.hasEventListener(MouseEvent.MOUSE_DOWN)) _mc.addEventListener(MouseEvent.MOUSE_DOWN, _Event_Down);
            if (!_mc.hasEventListener(MouseEvent.MOUSE_UP)) _mc.addEventListener(MouseEvent.MOUSE_UP, _Event_Up);
            if (!_mc.hasEventListener(MouseEvent.MOUSE_LEAVE)) _mc.addEventListener(MouseEvent.MOUSE_LEAVE, _Event_Leave);
            if (!_mc.hasEventListener(MouseEvent.MOUSE_MOVE)) _mc.addEventListener(MouseEvent.MOUSE_MOVE, _Event_Move);
        }
        else
        {
            if (_mc.hasEventListener(MouseEvent.MOUSE_DOWN)) _mc.removeEventListener(MouseEvent.MOUSE_DOWN, _Event_Down);
            if (_mc.hasEventListener(MouseEvent.MOUSE_UP)) _mc.removeEventListener(MouseEvent.MOUSE_UP, _Event_Up);
            if (_mc.hasEventListener(MouseEvent.MOUSE_LEAVE)) _mc.removeEventListener(MouseEvent.MOUSE_LEAVE, _Event_Leave);
            if (_mc.hasEventListener(MouseEvent.MOUSE_MOVE)) _mc.removeEventListener(MouseEvent.MOUSE_MOVE, _Event_Move);
        }
    }
    
    public virtual float val
    {
        set
        {
            // Drags past either end settle at 0 or 1; an unchanged value neither moves the track
            // nor raises change.
            value = Mathf.Clamp01(value);
            if( _value != value )
            {
                _value = value;
                _SetValue(_value);
            }
        }
        get
        {
            return _value;
        }
    }
    
    override public void Dispose()
    {
        // Detaches the mouse listeners before leaving the page.
        _React(false);
        _page.RemoveElement(this);
    }
}
