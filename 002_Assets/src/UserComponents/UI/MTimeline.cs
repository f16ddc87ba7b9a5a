/*
 * Draws a segmented bar in which each child clip "lineN" inside the "line" container is revealed
 * by clipping its width against the current value and its own factor. The val and factorLine
 * setters redraw at once. With smoothing on, the factors ease toward new targets only while the
 * owner calls Extern_Update each frame, and each step redraws.
 */
using UnityEngine;

using pumpkin.display;

[System.Serializable]
public class MTimeline : MovieClipGUI
{
	protected float SMOOTH_TIME = 0.4f;
	
	protected MovieClip[] _lines;

	protected float[] _factorLine;
	protected float[] _factorLineSmooth;
	protected float[] _velocity;
	protected float _value;
	
	protected bool _isSmoothFactor = true;
	
	public MTimeline( MovieClip mc, string name, PageGUI page, float[] factorLine )
	{
		_Init(mc, name, page, factorLine);
	}
	
	/// <summary>
	/// Returns null for a null clip. An empty name falls back to the clip's name, and unless
	/// duplicates are allowed, an element already under that name is disposed first.
	/// </summary>
	static public MTimeline SafeCreate( MovieClip mc, string name, PageGUI page, bool isCanDublicate, float[] factorLine )
	{
		if( mc != null )
		{
			if( string.IsNullOrEmpty( name ) ) name = mc.name;
			if( !isCanDublicate && page.ContainsElement(name) ) page.GetElement(name).Dispose();
			
			return new MTimeline(mc, name, page, factorLine);
		}
		return null;
	}
	
	private void _Init( MovieClip mc, string name, PageGUI page, float[] factorLine )
	{
		_mc = mc;
		_page = page;
		_name = name;
		
		_factorLine = factorLine;
		// Both fields share one array at first, so smoothing has no effect until the factorLine
		// setter supplies a new target array.
		_factorLineSmooth = factorLine;
		
		_lines = new MovieClip[_factorLine.Length];
		_velocity = new float[_factorLine.Length];
		
		MovieClip cons = _mc.getChildByName("line") as MovieClip;
		for( int i = 0; i < _lines.Length; i++ )
		{
			_lines[i] = cons.getChildByName("line"+i) as MovieClip;
			_lines[i].hasClipRect = true;	//we`ll use in scales beams
		}
		
		_page.AddElement(this);
	}
	
	public virtual void _Refresh()
	{
		int i;
		if( _value <= 0.005f )
		{
			for( i = 0; i < _lines.Length; i++ ) _lines[i].visible = false;
			return;
		}
		
		// Example: val 0.5 with factors {0.3, 0.7, 1} clips line0 to 30% width and line1 to 50%,
		// and hides line2.
		for( i = 0; i < _lines.Length; i++ )
		{
			_lines[i].visible = true;
			if( _factorLine[i] < _value ) _lines[i].clipRect = new Rect( 0, 0, _lines[i].width * _factorLine[i], _lines[i].height );
			else
			{
				_lines[i].clipRect = new Rect( 0, 0, _lines[i].width * _value, _lines[i].height );
				
				//hide all others
				for( int other = i+1; other < _lines.Length; other++ ) _lines[other].visible = false;
				return;
			}
		}
	}
	
	public virtual void Extern_Update()
	{
		if( _isSmoothFactor )
		{
			for( int i = 0; i < _factorLine.Length; i++ )
				_factorLine[i] = Mathf.SmoothDamp(_factorLine[i], _factorLineSmooth[i], ref _velocity[i], SMOOTH_TIME, Mathf.Infinity, BaseGUIManager.GetDeltaTime() );
			_Refresh();
		}
	}
	
	public virtual float[] factorLine
	{
		set
		{
			if( _isSmoothFactor ) _factorLineSmooth = value; else _factorLine = value;
			_Refresh();
		}
		get
		{
			return _factorLine;
		}
	}
	
	public virtual float val
	{
		set
		{
			value = Mathf.Clamp01(value);
			if( _value != value )
			{
				_value = value;
				_Refresh();
			}
		}
		get
		{
			return _value;
		}
	}
	
	override public void Dispose()
	{
		_page.RemoveElement(this);
	}
}
