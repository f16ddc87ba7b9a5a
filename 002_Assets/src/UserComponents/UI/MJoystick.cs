/*
 * Turns a movie clip with "track" and "base" children into an on-screen stick registered with a
 * page. SetPosition clamps the track inside the base radius and raises change, factor reads the
 * offset back as a vector of length 0 to 1, and Dispose takes the element off the page.
 */
using UnityEngine;

using pumpkin.display;
using pumpkin.events;

[System.Serializable]
public class MJoystick : MovieClipGUI
{
	public System.Action<MJoystick> change;		//change position data
	
	protected MovieClip _track;
	protected MovieClip _base;
	protected Vector2 _position;
	protected float _trackMoveRadius;
	
	public MJoystick(MovieClip mc, string name, PageGUI page)
	{
		_Init(mc, name, page);
	}
	public static MJoystick SafeCreate(MovieClip mc, string name, PageGUI page, bool isCanDublicate = false)
	{
		if( mc != null )
		{
			if( string.IsNullOrEmpty( name ) ) name = mc.name;
			if( !isCanDublicate && page.ContainsElement(name) ) page.GetElement(name).Dispose();
			return new MJoystick(mc, name, page);
		}
		return null;
	}
	
	private void _Init( MovieClip mc, string name, PageGUI page )
	{
		_mc = mc;
		_page = page;
		_name = name;
		
		mc.buttonMode = true;
		
		_track = mc.getChildByName("track") as MovieClip;
		_base = mc.getChildByName("base") as MovieClip;
		
		// Quarter of width plus height, the mean half-size: a 100x100 base gives 50.
		_trackMoveRadius = (_base.width + _base.height) / 4;
		
		_page.AddElement(this);
	}
	public virtual void SetPosition( Vector2 pos )
	{
		// pos is in the clip's parent space; an offset of (60,80) exceeds radius 50 and is scaled
		// to (30,40).
		Vector2 localPost = pos - new Vector2(_mc.x, _mc.y);
		if( localPost.magnitude > _trackMoveRadius ) localPost = localPost.normalized * _trackMoveRadius;
		_track.x = localPost.x;
		_track.y = localPost.y;
		
		if( change != null ) change(this);
	}
	
	public virtual Vector2 GetPosition()
	{
		return new Vector2(_track.x, _track.y);
	}
	
	public virtual Vector2 factor
	{
		get
		{
			// Y is negated, so track (30,40) with radius 50 yields (0.6,-0.8).
			Vector2 localPost = new Vector2(_track.x, -_track.y);
			return localPost.normalized * (localPost.magnitude/_trackMoveRadius);
		}
	}
	
	/// <summary>
	/// Does not raise change.
	/// </summary>
	public virtual void ResetPosition()
	{
		_track.x = 0;
		_track.y = 0;
	}
	
	override public void Dispose()
	{
		_page.RemoveElement(this);
	}
}
