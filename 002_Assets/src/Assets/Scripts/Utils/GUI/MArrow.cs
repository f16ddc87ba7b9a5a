/*
 * Draws an on-screen pointer toward a projected world point: a dotted line of reusable point
 * clips, an optional arrow head, and an optional end figure (rect, circle or text label).
 * Extern_Update must run each frame; it decides visibility, projects the points chosen by
 * optionTarget through the GUI camera and hands them to SetPosition. SetPosition converts them to
 * page coordinates, works out the angle and fade, and dispatches on optionDraw. Child clips are
 * created lazily under the wrapped clip and then repositioned every frame instead of being
 * recreated.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;

[Serializable]
public class MArrow : MovieClipGUI
{
	public Transform target1;
	public Transform target2;
	public MArrow.OptionTarget optionTarget;
	public MArrow.OptionDraw optionDraw;
	public Vector2 size;
	public float alphaDist;
	public float density;
	public bool visibleIfActiveTargets;
	protected string _textKey;
	protected Camera _camera;
	protected int _movieClipCachePointLastCount;
	protected List<MovieClip> _movieClipCachePoint;
	protected string _text;
	protected TextField _textField;
	protected MovieClip _arrow;
	protected MovieClip _figureEnd;
	protected float _alpha;
	protected bool _visible;

	public MArrow(MovieClip mc, string name, PageGUI page)
	{
		// In most draw modes size.x is the gap left before the end point. alphaDist is the extra
		// length over which the pointer fades in. density is dots per page unit, so 0.1 gives one
		// dot every 10 units.
		size = new Vector2(50, 100);
		alphaDist = 80;
		density = 0.1f;
		visibleIfActiveTargets = true;
		_movieClipCachePoint = new List<MovieClip>();
		_visible = true;
		_Init(mc, name, page);
	}

	public static MArrow SafeCreate(string name, PageGUI page, bool isCanDublicate)
	{
		return SafeCreate(PageGUI.CreateMovieClip(page.PathToSWF("GameScreen.swf"), "Empty"), name, page, isCanDublicate);
	}

	public static MArrow SafeCreate(MovieClip mc, string name, PageGUI page, bool isCanDublicate = false)
	{
		if (mc != null)
		{
			if (string.IsNullOrEmpty(name))
				name = mc.name;
			if (!isCanDublicate && page.ContainsElement(name))
				page.GetElement(name).Dispose();
			return new MArrow(mc, name, page);
		}
		else
			return null;
	}

	private void _Init(MovieClip mc, string name, PageGUI page)
	{
		_mc = mc;
		_page = page;
		_name = name;
		_camera = Managers.GetGUI().mainCamera;
	}

	public virtual void Extern_Update()
	{
		if (visibleIfActiveTargets)
		{
			// A target whose GameObject is inactive hides the whole pointer; a null target does
			// not count as inactive here.
			bool inactiveTarget = (target1 != null && !target1.gameObject.activeSelf)
				|| (target2 != null && !target2.gameObject.activeSelf);
			mc.visible = !inactiveTarget && _visible;
		}
		else
		{
			mc.visible = _visible;
		}
		// Hidden pointers skip projection and drawing, so child clips keep their last positions.
		if (!mc.visible)
			return;

		Vector2 pos1 = default(Vector2);
		Vector2 pos2 = default(Vector2);
		// NONE leaves both points at zero, which the flip below turns into (0, Screen.height).
		// TARGET1_SKY2 aims at a point five world units above target1.
		switch (optionTarget)
		{
			case MArrow.OptionTarget.TARGET1_TARGET2:
				pos1 = _camera.WorldToScreenPoint(target1.position);
				pos2 = _camera.WorldToScreenPoint(target2.position);
				break;
			case MArrow.OptionTarget.TARGET1_SKY2:
				pos1 = _camera.WorldToScreenPoint(target1.position);
				pos2 = _camera.WorldToScreenPoint(new Vector3(target1.position.x, target1.position.y + 5, target1.position.z));
				break;
			case MArrow.OptionTarget.TARGET1:
				pos1 = _camera.WorldToScreenPoint(target1.position);
				pos2 = pos1;
				break;
		}
		// WorldToScreenPoint measures y up from the bottom; flipping gives y down from the top
		// before GetPointByScreen converts it.
		pos1.y = Screen.height - pos1.y;
		pos2.y = Screen.height - pos2.y;
		SetPosition(pos1, pos2);
	}

	public virtual void SetPosition(Vector2 pos1, Vector2 pos2)
	{
		pos1 = _page.GetPointByScreen(pos1);
		pos2 = _page.GetPointByScreen(pos2);
		Vector2 delta = pos2 - pos1;
		Vector2 dir = delta.normalized;
		// posEnd stops the line size.x short of pos2, leaving room for the end figure.
		Vector2 posEnd = pos2 - dir * size.x;
		// The angle from up is signed by the x direction. For delta (10, 0), Vector2.Angle gives
		// 90 and the sign makes it -90. Mathf.Sign(0) is 1, so a vertical delta yields 0 or -180.
		float angle = Vector2.Angle(delta, Vector2.up) * -Mathf.Sign(delta.x);
		// The pointer fades in with length. With size.x 50 and alphaDist 80, a 90-unit delta gives
		// (90-50)/80 = 0.5, and any delta up to 50 units is fully transparent.
		_alpha = Mathf.Clamp01((delta.magnitude - size.x) / alphaDist);
		switch (optionDraw)
		{
			case MArrow.OptionDraw.LINE:
				_DrawLine(pos1, posEnd, angle);
				break;
			case MArrow.OptionDraw.ARROW:
				_DrawLine(pos1, posEnd, angle);
				_DrawArrow(pos1, posEnd, angle);
				break;
			case MArrow.OptionDraw.ARROW_TEXT:
				// Text mode runs the line and head all the way to pos2.
				_DrawLine(pos1, pos2, angle);
				_DrawArrow(pos1, pos2, angle);
				_DrawText(pos2, size.x);
				break;
			case MArrow.OptionDraw.ARROW_CIRCLE:
				_DrawLine(pos1, posEnd, angle);
				_DrawArrow(pos1, posEnd, angle);
				_DrawCircle(pos2, size.x);
				break;
			case MArrow.OptionDraw.CIRCLE:
				_DrawCircle(pos2, size.x);
				break;
			case MArrow.OptionDraw.ARROW_RECT:
				// This mode keeps a size.y gap instead of size.x.
				posEnd = pos2 - dir * size.y;
				_DrawLine(pos1, posEnd, angle);
				_DrawArrow(pos1, posEnd, angle);
				_DrawRect(pos2, size.x);
				break;
			case MArrow.OptionDraw.RECT:
				_DrawRect(pos2, size.y);
				break;
		}
	}

	protected virtual void _DrawRect(Vector2 pos1, float size)
	{
		// _figureEnd is built once and shared by the rect, circle and text modes, so the frame
		// chosen on first creation stays even if optionDraw changes later.
		if (_figureEnd == null)
		{
			_figureEnd = _CreateMC("GameScreen.swf", "PointEnd");
			_figureEnd.gotoAndStop("rect");
			_textField = (TextField)_figureEnd.getChildByName("label");
			RefreshLocalizationText();
		}
		_figureEnd.x = pos1.x;
		_figureEnd.y = pos1.y;
		// The label is rewritten every frame from _text, so a change to text or textKey appears on
		// the next draw.
		_textField.text = _text;
	}

	protected virtual void _DrawCircle(Vector2 pos1, float size)
	{
		if (_figureEnd == null)
		{
			_figureEnd = _CreateMC("GameScreen.swf", "PointEnd");
			_figureEnd.gotoAndStop("circle");
			_textField = (TextField)_figureEnd.getChildByName("label");
			RefreshLocalizationText();
		}
		_figureEnd.x = pos1.x;
		_figureEnd.y = pos1.y;
		_textField.text = _text;
	}

	protected virtual void _DrawText(Vector2 pos1, float size)
	{
		if (_figureEnd == null)
		{
			_figureEnd = _CreateMC("GameScreen.swf", "PointEnd");
			_figureEnd.gotoAndStop("text");
			_textField = (TextField)_figureEnd.getChildByName("label");
			RefreshLocalizationText();
		}
		_figureEnd.x = pos1.x;
		_figureEnd.y = pos1.y;
		_textField.text = _text;
	}

	protected virtual void _DrawArrow(Vector2 pos1, Vector2 pos2, float angle)
	{
		if (_arrow == null)
			_arrow = _CreateMC("GameScreen.swf", "PointArrow");
		// The head sits on the line's end point and gets the same fade as the dots.
		_arrow.x = pos2.x;
		_arrow.y = pos2.y;
		_arrow.rotation = angle;
		_arrow.alpha = _alpha;
	}

	protected virtual void _DrawLine(Vector2 pos1, Vector2 pos2, float angle)
	{
		Vector2 delta = pos2 - pos1;
		// dist is the dot count and dir is one dot-spacing step. A 230-unit delta at density 0.1
		// gives dist 23 and steps of 10 units.
		float dist = delta.magnitude * density;
		Vector2 dir = delta / dist;
		int countRect = Mathf.CeilToInt(dist);
		int countMC = 0;
		for (int j = 0; j < countRect; j++)
		{
			MovieClip point = _GetPointMC(countMC);
			countMC++;
			point.visible = true;
			point.x = pos1.x + dir.x * j;
			point.y = pos1.y + dir.y * j;
			point.alpha = _alpha;
			int count = 16;
			// Runs of dots collapse into one clip: frames 5 down to 1 show 16, 8, 4, 2 or 1 dots.
			// The largest run that fits the remaining count is chosen and j jumps past it. For 23
			// dots that gives frames 5, 3, 2 and 1, so four clips.
			for (int n = 5; n >= 1; n--)
			{
				if (countRect - j >= count)
				{
					point.gotoAndStop(n);
					point.rotation = angle;
					j += count - 1;
					break;
				}
				count /= 2;
			}
		}
		// Clips used last frame but not now are hidden rather than destroyed; a zero-length delta
		// draws none and hides them all.
		if (countMC < _movieClipCachePointLastCount)
		{
			for (int i = countMC; i < _movieClipCachePointLastCount; i++)
				_movieClipCachePoint[i].visible = false;
		}
		_movieClipCachePointLastCount = countMC;
	}

	private MovieClip _GetPointMC(int countMC)
	{
		// An index past the cache creates and appends a new clip; callers ask for consecutive
		// indices from 0, so the new clip lands at that index.
		return countMC >= _movieClipCachePoint.Count ? _CreateCacheMC("GameScreen.swf", "Point") : _movieClipCachePoint[countMC];
	}

	private MovieClip _CreateMC(string swfName, string symbol)
	{
		MovieClip clip = PageGUI.CreateMovieClip(_page.PathToSWF(swfName), symbol);
		_mc.addChild(clip);
		return clip;
	}

	private MovieClip _CreateCacheMC(string swfName, string symbol)
	{
		MovieClip clip = PageGUI.CreateMovieClip(_page.PathToSWF(swfName), symbol);
		_mc.addChild(clip);
		_movieClipCachePoint.Add(clip);
		return clip;
	}

	/// <summary>
	/// NONE falls into the default branch, so it reports null unless both targets are set.
	/// </summary>
	public virtual bool isNullTarget
	{
		get
		{
			switch (optionTarget)
			{
				case MArrow.OptionTarget.TARGET1_SKY2:
					return target1 == null;
				case MArrow.OptionTarget.TARGET1:
					return target1 == null;
				default:
					return target1 == null || target2 == null;
			}
		}
	}

	public virtual void RefreshLocalizationText()
	{
		if (_textField != null)
		{
			// Localises the label through the page, then copies the result into _text so later
			// frames keep writing it back.
			_page.LocSet(_textField, _textKey, "f0s30e0");
			_text = _textField.text;
		}
	}

	public virtual string text
	{
		get { return _text; }
		set { _text = value; }
	}

	public virtual string textKey
	{
		get { return _textKey; }
		set
		{
			// Only a changed key reloads the text, so setting the same key keeps any text that was
			// assigned directly.
			if (_textKey != value)
			{
				_textKey = value;
				text = Localization.Get(_textKey);
			}
		}
	}

	public override void Dispose()
	{
		_page.RemoveElement(this);
	}

	public virtual bool visible
	{
		get { return _visible; }
		set { _visible = value; }
	}

	[Serializable]
	public enum OptionDraw
	{
		LINE = 0,
		ARROW = 1,
		CIRCLE = 2,
		RECT = 3,
		ARROW_CIRCLE = 4,
		ARROW_RECT = 5,
		ARROW_TEXT = 6,
	}

	[Serializable]
	public enum OptionTarget
	{
		NONE = 0,
		TARGET1_TARGET2 = 1,
		TARGET1_SKY2 = 2,
		TARGET1 = 3,
	}
}
