/*
 * Base class for a screen page built from MovieClips on the shared overlay stage. It keeps a list
 * of root clips that are added to or removed from the stage as the page is activated, and
 * activation follows whether the manager's current or previous state equals the page's runtime
 * type name. Frame-range plays, colour fades, delayed callbacks, load-wait callbacks and localized
 * text links are queued in lists, and each Extern_Update call advances them. Sound and screen
 * calls go to one of two GUI managers, chosen by whether the constructor got a null manager.
 * Static members keep a shared cache of downloaded clips.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

[Serializable]
public partial class PageGUI : IDisposable
{
    protected PageGUI( GUIManager2 manager )
    {
        // By default the page lives only while the manager is in the page's own state; see
        // InFocusMenu and ChangeMenu.
        isMoviable = true;
        _onlyLifeInSelfState = true;
        // GetType returns the runtime type, so a subclass gets its own name. That name is compared
        // with manager states and used as the default screen name.
        _name = base.GetType().Name;
        // Must be set before the next line, because isNowMyState reads it to pick which manager's
        // state to compare.
        _isAltManager = manager == null;
        _isActivate = isNowMyState || !_onlyLifeInSelfState;
        _stage = MovieClipOverlayCameraBehaviour.instance.stage;
        // Screen size is captured once here, and GetWidth, GetHeight and PagePosition all use this
        // stored value.
        _screen = new Vector2( UnityEngine.Screen.width, UnityEngine.Screen.height );
        _listMovieClip = new List<MovieClip>();
        _listPlay = new Dictionary<MovieClip, ListPlayOpt>();
        _timers = new List<ListTimerOpt>();
        _guis = new Dictionary<string, MovieClipGUI>();
        _loadEvent = new List<Action>();
        _bufferPathLanguageText = new List<BufferLanguageInfo>();
        _languageText = new List<LanguageTextInfo>();
        _changelanguageText = new List<LanguageTextInfo>();
    }

	/// <summary>
	/// Sets the clip that the root-relative GET, GETT and SETT overloads search from.
	/// </summary>
	public virtual void SET(MovieClip parent)
	{
		this._root = parent;
	}

	/// <summary>
	/// Requires the path to resolve to a TextField, since the result of the 'as' cast is
	/// dereferenced.
	/// </summary>
	public virtual void SETT(MovieClip parent, string path, string key)
	{
		(this._GET(parent, path) as TextField).text = Localization.Get(key);
	}

	public virtual void SETT(string path, string key)
	{
		this.SETT(this._root, path, key);
	}

	public virtual MovieClip GET(string name)
	{
		return this.GET(this._root, name);
	}

	public virtual MovieClip GET(MovieClip mc, string name)
	{
		return this._GET(mc, name) as MovieClip;
	}

	public virtual TextField GETT(MovieClip parent, string path)
	{
		return this._GET(parent, path) as TextField;
	}

	public virtual TextField GETT(string path)
	{
		return this._GET(this._root, path) as TextField;
	}

	/// <summary>
	/// Walks a slash-separated path one child name at a time, so "panel/title" finds child "panel"
	/// and then its child "title". Once a segment is missing the walk stays null, and null is
	/// returned.
	/// </summary>
	private DisplayObject _GET(DisplayObject dob, string name)
	{
		string[] path = name.Split("/".ToCharArray());
		DisplayObject displayObject = dob;
		for (int i = 0; i < path.Length; i++)
		{
			if (displayObject != null)
			{
				displayObject = displayObject.getChildByName(path[i]) as DisplayObject;
			}
		}
		return displayObject;
	}

	/// <summary>
	/// Copies each channel in its own read-modify-write of colorTransform, so the clip ends with
	/// all four channels of col.
	/// </summary>
	public virtual void SetColor(MovieClip mc, Color col)
	{
		Color color = mc.colorTransform;
		color.a = col.a;
		mc.colorTransform = color;
		Color color1 = mc.colorTransform;
		color1.r = col.r;
		mc.colorTransform = color1;
		Color color2 = mc.colorTransform;
		color2.g = col.g;
		mc.colorTransform = color2;
		Color color3 = mc.colorTransform;
		color3.b = col.b;
		mc.colorTransform = color3;
	}

	public virtual void SetPos(MovieClip mc, Vector2 pos)
	{
		mc.x = pos.x;
		mc.y = pos.y;
	}

	/// <summary>
	/// Elements are keyed by name, and Dictionary.Add throws on a duplicate name.
	/// </summary>
	public virtual void AddElement(MovieClipGUI element)
	{
		this._guis.Add(element.name, element);
	}

	/// <summary>
	/// The dictionary indexer throws KeyNotFoundException when no element has this name; use
	/// ContainsElement first if unsure.
	/// </summary>
	public virtual MovieClipGUI GetElement(string name)
	{
		return this._guis[name];
	}

	public virtual void RemoveElement(MovieClipGUI element)
	{
		this._guis.Remove(element.name);
	}

	public virtual bool ContainsElement(MovieClipGUI element)
	{
		return this.ContainsElement(element.name);
	}

	public virtual bool ContainsElement(string name)
	{
		return this._guis.ContainsKey(name);
	}

	public virtual bool ConAndRemElement(MovieClipGUI element)
	{
		return this.ConAndRemElement(element.name);
	}

	/// <summary>
	/// Returns whether the name was present, removing it in that case.
	/// </summary>
	public virtual bool ConAndRemElement(string name)
	{
		bool contains = this._guis.ContainsKey(name);
		if (contains)
		{
			this._guis.Remove(name);
		}
		return contains;
	}

	public virtual MovieClip CreateRootMC(string path, string symbol)
	{
		return this.CreateRootMC(path, symbol, Vector2.zero);
	}

	/// <summary>
	/// The position is offset by the page position and rounded only when the page is moviable. The
	/// clip is added to the stage only while active, but it is always tracked, so Activate can add
	/// it later and _RefreshPosition can move it.
	/// </summary>
	public virtual MovieClip CreateRootMC(string path, string symbol, Vector2 pos)
	{
		MovieClip movieClip = PageGUI.CreateMovieClip(string.Concat(BaseGUIManager.PATH_TO_SWF, path), symbol);
		if (this.isMoviable)
		{
			movieClip.x = Mathf.Round(pos.x + this._position.x);
			movieClip.y = Mathf.Round(pos.y + this._position.y);
		}
		if (this._isActivate)
		{
			this._stage.addChild(movieClip);
		}
		this._listMovieClip.Add(movieClip);
		return movieClip;
	}

	/// <summary>
	/// Unlike CreateRootMC, this does not round the result.
	/// </summary>
	public virtual void MoveRootMC(MovieClip mc, Vector2 pos)
	{
		if (this.isMoviable)
		{
			mc.x = pos.x + this._position.x;
			mc.y = pos.y + this._position.y;
		}
	}

	public virtual void Deactivate()
	{
		for (int i = 0; i < this._listMovieClip.Count; i++)
		{
			this._stage.removeChild(this._listMovieClip[i]);
		}
	}

	public virtual void Activate()
	{
		for (int i = 0; i < this._listMovieClip.Count; i++)
		{
			this._stage.addChild(this._listMovieClip[i]);
		}
	}

	/// <summary>
	/// Sums x and y up the parent chain. A clip at (5,5) inside a parent at (100,40) gives
	/// (105,45). Scale and rotation are not taken into account.
	/// </summary>
	public virtual Vector2 LocalToGlobal(DisplayObject dobj)
	{
		Vector2 pos = Vector2.zero;
		for (DisplayObject d = dobj; d != null; d = d.parent)
		{
			pos += new Vector2(d.x, d.y);
		}
		return pos;
	}

	public virtual void SideTo(DisplayObject mc, PageGUI.Side side)
	{
		// The offset of mc's parent chain relative to the page position, so mc's own coordinate
		// can be solved to land at an edge of the page area.
		Vector2 parentPos = this.LocalToGlobal(mc) - new Vector2(mc.x, mc.y) - this._position;
		if ((side & PageGUI.Side.BOTTOM) != PageGUI.Side.NONE)
		{
			// Aligns mc's top to page height minus the target height. For example, with GetHeight
			// 800, target height 768 and parentPos.y 10, y = ceil(-10 + 800 - 768) = 22.
			mc.y = Mathf.Ceil(-parentPos.y + this.GetHeight() - BaseGUIManager.TARGET_RESOLUTION_SWF.y);
		}
		if ((side & PageGUI.Side.TOP) != PageGUI.Side.NONE)
		{
			mc.y = Mathf.Ceil(-parentPos.y);
		}
		if ((side & PageGUI.Side.BOTTOM) != PageGUI.Side.NONE || (side & PageGUI.Side.TOP) != PageGUI.Side.NONE)
		{
			// TOP or BOTTOM combined with CENTER also centres x and returns, so LEFT and RIGHT are
			// ignored in that case.
			if ((side & PageGUI.Side.CENTER) != PageGUI.Side.NONE)
			{
				mc.x = Mathf.Ceil(-parentPos.x + (this.GetWidth() - BaseGUIManager.TARGET_RESOLUTION_SWF.x) / 2f);
				return;
			}
		}
		if ((side & PageGUI.Side.RIGHT) != PageGUI.Side.NONE)
		{
			mc.x = Mathf.Ceil(-parentPos.x + this.GetWidth() - BaseGUIManager.TARGET_RESOLUTION_SWF.x);
		}
		if ((side & PageGUI.Side.LEFT) != PageGUI.Side.NONE)
		{
			mc.x = Mathf.Ceil(-parentPos.x);
		}
		if ((side & PageGUI.Side.LEFT) != PageGUI.Side.NONE || (side & PageGUI.Side.RIGHT) != PageGUI.Side.NONE)
		{
			// LEFT or RIGHT combined with CENTER centres y instead; CENTER alone centres both axes
			// below.
			if ((side & PageGUI.Side.CENTER) != PageGUI.Side.NONE)
			{
				mc.y = Mathf.Ceil(-parentPos.y + (this.GetHeight() - BaseGUIManager.TARGET_RESOLUTION_SWF.y) / 2f);
				return;
			}
		}
		else if ((side & PageGUI.Side.CENTER) != PageGUI.Side.NONE)
		{
			mc.x = Mathf.Ceil(-parentPos.x + (this.GetWidth() - BaseGUIManager.TARGET_RESOLUTION_SWF.x) / 2f);
			mc.y = Mathf.Ceil(-parentPos.y + (this.GetHeight() - BaseGUIManager.TARGET_RESOLUTION_SWF.y) / 2f);
		}
	}

	/// <summary>
	/// With time 0, the first update takes the timer below zero and the next update fires it, so
	/// the callback runs on the second Extern_Update.
	/// </summary>
	public virtual void GapCall(Action<object> callback)
	{
		this.LateCall(0f, callback, null, false);
	}

	public virtual void LateCall(float time, Action<object> callback)
	{
		this.LateCall(time, callback, null, true);
	}

	public virtual void LateCall(float time, Action<object> callback, object userData)
	{
		this.LateCall(time, callback, userData, true);
	}

	public virtual void LateCall(float time, Action<object> callback, bool useTimeScale)
	{
		this.LateCall(time, callback, null, useTimeScale);
	}

    public virtual void LoadCall(Action callback)
    {
        _loadEvent.Add(callback);
    }

    /// <summary>
    /// Timers go in a list in call order; useTimeScale picks which delta drives them in
    /// Extern_Update.
    /// </summary>
    public virtual void LateCall(float time, Action<object> callback, object userData, bool useTimeScale)
	{
		this._timers.Add(new ListTimerOpt(time, callback, userData, useTimeScale));
	}

	public virtual void BreakLateCall()
	{
		this._timers.Clear();
	}

	/// <summary>
	/// Matches only on the delegate's Method, so delegates of the same method on different targets
	/// count as equal. Only the first match is removed.
	/// </summary>
	public virtual void BreakLateCall(Action<object> callback)
	{
		for (int i = 0; i < this._timers.Count; i++)
		{
			if (this._timers[i].callback.Method == callback.Method)
			{
				this._timers.RemoveAt(i);
				break;
			}
		}
	}

	public virtual void ColorFromTo(MovieClip mc, Color from, Color to, float time)
	{
		this.ColorFromTo(mc, from, to, time, null);
	}

	/// <summary>
	/// A clip already in _listPlay keeps its current entry, but the start colour is still applied.
	/// The step is 1/time per second, so time 0.5 gives step 2.
	/// </summary>
	public virtual void ColorFromTo(MovieClip mc, Color from, Color to, float time, Action<MovieClip> completeDelegate)
	{
		if (!this._listPlay.ContainsKey(mc))
		{
			this._listPlay.Add(mc, new ListPlayOpt(mc, from, to, 1f / time, completeDelegate));
		}
		this.SetColor(mc, from);
	}

	public virtual void PlayFromTo(MovieClip mc, object from, object to, bool inclusive)
	{
		this.PlayFromTo(mc, from, to, inclusive, null);
	}

	public virtual void PlayFromTo(MovieClip mc, object from, object to)
	{
		this.PlayFromTo(mc, from, to, false, null);
	}

	public virtual void PlayFromTo(MovieClip mc, object from, object to, Action<MovieClip> completeDelegate)
	{
		this.PlayFromTo(mc, from, to, false, completeDelegate);
	}

	/// <summary>
	/// The call is ignored while the clip already has a play entry. Non-inclusive ends stop one
	/// frame early: to = 20 gives end frame 19, and a label at frame 20 does too. With "_END" the
	/// +1 and -1 cancel, so 10 total frames gives 10 either way.
	/// </summary>
	public virtual void PlayFromTo(MovieClip mc, object from, object to, bool inclusive, Action<MovieClip> completeDelegate)
	{
		if (!this._listPlay.ContainsKey(mc))
		{
			int fromFrame = 0;
			int toFrame = 0;
			string label = null;
			if (from.GetType() == typeof(string))
			{
				label = from as string;
				if (label == "_START")
				{
					fromFrame = 1;
				}
				else if (label == "_CURRENT")
				{
					fromFrame = mc.currentFrame;
				}
				else
				{
					fromFrame = mc.getFrameLabel(label);
				}
			}
			else if (from.GetType() != typeof(int))
			{
				// Only string labels and int frames are accepted for either end.
				throw new ArgumentException();
			}
			else
			{
				fromFrame = (int)from;
			}
			if (to.GetType() == typeof(string))
			{
				label = to as string;
				if (label == "_END")
				{
					toFrame = mc.getTotalFrames() + (inclusive ? 0 : 1);
				}
				else if (label == "_CURRENT")
				{
					toFrame = mc.currentFrame + (inclusive ? 0 : 1);
				}
				else
				{
					toFrame = mc.getFrameLabel(label);
				}
			}
			else if (to.GetType() != typeof(int))
			{
				throw new ArgumentException();
			}
			else
			{
				toFrame = (int)to;
			}
			toFrame = toFrame - (inclusive ? 0 : 1);
			// An empty or backward range just shows the start frame.
			if (fromFrame >= toFrame)
			{
				mc.gotoAndStop(fromFrame);
				if (completeDelegate != null)
				{
					// complete on the next update, not re-entrantly: a delegate that loops the clip would recurse without end
					this._listPlay.Add(mc, new ListPlayOpt(mc, fromFrame, fromFrame, completeDelegate));
				}
			}
			else if (mc.stage == null)
			{
				// Off the stage the clip jumps to the end frame. Its entry is ended by the next
				// Extern_Update because stage is null, which runs the delegate there.
				mc.gotoAndStop(toFrame);
				this._listPlay.Add(mc, new ListPlayOpt(mc, fromFrame, toFrame, completeDelegate));
			}
			else if (fromFrame < toFrame)
			{
				// The entry is added before play starts, so IsPlay is already true when
				// gotoAndPlay runs.
				this._listPlay.Add(mc, new ListPlayOpt(mc, fromFrame, toFrame, completeDelegate));
				mc.gotoAndPlay(fromFrame);
			}
			else
			{
				mc.gotoAndStop(fromFrame);
				if (completeDelegate != null)
				{
					completeDelegate(mc);
				}
			}
		}
	}

	public virtual void BreakPlay(MovieClip mc)
	{
		if (this._listPlay.ContainsKey(mc))
		{
			this._listPlay.Remove(mc);
			mc.stop();
		}
	}

	public virtual bool IsPlay(MovieClip mc)
	{
		return this._listPlay.ContainsKey(mc);
	}

	/// <summary>
	/// Forgets the clip's play entry without calling its delegate or stopping it, unlike BreakPlay.
	/// </summary>
	public virtual void RemoveRootMC(MovieClip mc)
	{
		this._stage.removeChild(mc);
		this._listMovieClip.Remove(mc);
		if (this._listPlay.ContainsKey(mc))
		{
			this._listPlay.Remove(mc);
		}
	}

	/// <summary>
	/// Width in page units, for example 1600 screen pixels at scale 2 gives 800.
	/// </summary>
	public virtual float GetWidth()
	{
		return this._screen.x / BaseGUIManager.scale;
	}

	public virtual float GetHeight()
	{
		return this._screen.y / BaseGUIManager.scale;
	}

	public virtual Vector2 GetPointByScreen(Vector2 screenPoint)
	{
		return new Vector2(screenPoint.x / BaseGUIManager.scale, screenPoint.y / BaseGUIManager.scale);
	}

	/// <summary>
	/// Offset, in page units, that places a target-size area at the chosen side. The switches match
	/// only single values, so a combined flag leaves that axis at 0. For example, screen width
	/// 2048, target 1024 and scale 1.5 give -(2048 - 1536) / 2 / 1.5 ≈ -170.67 for CENTER.
	/// </summary>
	public virtual Vector2 PagePosition(PageGUI.Side xS, PageGUI.Side yS)
	{
		float x = 0f;
		float y = 0f;
		switch (xS)
		{
			case PageGUI.Side.LEFT:
			{
				x = 0f;
				break;
			}
			case PageGUI.Side.CENTER:
			{
				x = -(this._screen.x - BaseGUIManager.TARGET_RESOLUTION_SWF.x * BaseGUIManager.scale) / 2f;
				break;
			}
			case PageGUI.Side.RIGHT:
			{
				x = -(this._screen.x - BaseGUIManager.TARGET_RESOLUTION_SWF.x * BaseGUIManager.scale);
				break;
			}
		}
		switch (yS)
		{
			case PageGUI.Side.TOP:
			{
				y = 0f;
				break;
			}
			case PageGUI.Side.CENTER:
			{
				y = -(this._screen.y - BaseGUIManager.TARGET_RESOLUTION_SWF.y * BaseGUIManager.scale) / 2f;
				break;
			}
			case PageGUI.Side.BOTTOM:
			{
				y = -(this._screen.y - BaseGUIManager.TARGET_RESOLUTION_SWF.y * BaseGUIManager.scale);
				break;
			}
		}
		return new Vector2(x, y) / BaseGUIManager.scale;
	}

	public virtual void Extern_Update()
	{
		// Finished entries are collected first and ended after the loop, because _EndAnim removes
		// them from the dictionary being enumerated.
		List<ListPlayOpt> endOpt = new List<ListPlayOpt>();
		foreach (KeyValuePair<MovieClip, ListPlayOpt> opt in this._listPlay)
		{
			MovieClip mc = opt.Value.mc;
			int animType = opt.Value.type;
			if (animType == 0)
			{
				int endFrame = opt.Value.endFrame;
				// A clip taken off the stage also counts as finished, so its delegate still runs.
				if (mc.currentFrame >= endFrame || mc.stage == null)
				{
					endOpt.Add(opt.Value);
				}
			}
			else if (animType == 1)
			{
				float complete = opt.Value.complete;
				// The test comes before the lerp and the increment. With step 2 and delta 0.1,
				// complete goes 0, 0.2 … 1.0, 1.2, and the entry ends on the update that reads
				// 1.2, after the clamped lerp has set the end colour.
				if (complete > 1f)
				{
					endOpt.Add(opt.Value);
				}
				this.SetColor(mc, Color.Lerp(opt.Value.startColor, opt.Value.endColor, complete));
				opt.Value.complete = opt.Value.complete + opt.Value.step * this.deltaTime;
			}
		}
		if (endOpt.Count > 0)
		{
			for (int i = 0; i < endOpt.Count; i++)
			{
				this._EndAnim(endOpt[i]);
			}
		}
		for (int j = 0; j < this._timers.Count; j++)
		{
			// A timer counts down while non-negative and fires on the first update after it drops
			// below zero.
			if (this._timers[j].time >= 0f)
			{
				float step;
				if (!this._timers[j].useTimeScale)
				{
					step = this.deltaTime;
				}
				else
				{
					step = UnityEngine.Time.deltaTime;
				}
				this._timers[j].time -= step;
			}
			else
			{
				ListTimerOpt timer = this._timers[j];
				// Removed before the callback runs, and j is stepped back so the next timer is not
				// skipped. Timers the callback adds are appended and handled later in this same
				// loop.
				this._timers.RemoveAt(j--);
				timer.callback(timer.userData);
			}
		}

        // Load callbacks wait until the page's manager reports IsLateLoaded, then all run once and
        // the list is emptied.
        if (this._loadEvent.Count > 0)
        {
            if (!isAltManager ? GUIManager2.GetGUI().IsLateLoaded() : BaseGUIManagerRunner.GetGUI().IsLateLoaded())
            {
                for (int i = 0; i < this._loadEvent.Count; i++)
                {
                    this._loadEvent[i]();
                }
                this._loadEvent.Clear();
            }
        }        

        this._CheckLanguage();
	}

	/// <summary>
	/// The text link is only buffered here; _CheckLanguage resolves the path later, so the text
	/// field need not exist yet.
	/// </summary>
	public virtual void AddTextLink(MovieClip @base, string path, string key, string font)
	{
		this._bufferPathLanguageText.Add(new BufferLanguageInfo(@base, path, key, font));
	}

	/// <summary>
	/// Works in two stages. A buffered link moves to the known and pending lists once its path
	/// resolves, and a pending text is localized only once it is on a stage. Either may take
	/// several updates.
	/// </summary>
	private void _CheckLanguage()
	{
		for (int i = 0; i < this._bufferPathLanguageText.Count; i++)
		{
			BufferLanguageInfo item = this._bufferPathLanguageText[i];
			TextField textField = this.GETT(item.@base, item.path);
			if (textField != null)
			{
				PageGUI.LanguageTextInfo languageTextInfo = new PageGUI.LanguageTextInfo(item.path, textField, item.key, item.font);
				this._languageText.Add(languageTextInfo);
				this._changelanguageText.Add(languageTextInfo);
				this._bufferPathLanguageText.RemoveAt(i--);
			}
		}
		for (int j = 0; j < this._changelanguageText.Count; j++)
		{
			if (this._changelanguageText[j].text.stage != null)
			{
				this.LocSet(this._changelanguageText[j].text, this._changelanguageText[j].key, this._changelanguageText[j].font);
				this._changelanguageText.RemoveAt(j--);
			}
		}
	}

	public virtual void LocSet(TextField text, string key, string font)
	{
		FontManager.Set(text, key, font);
		text.text = Localization.Get(key);
	}

	/// <summary>
	/// BreakPlay removes the entry and stops the clip before the delegate runs, so a delegate may
	/// start a new play on the same clip.
	/// </summary>
	private void _EndAnim(ListPlayOpt lpo)
	{
		this.BreakPlay(lpo.mc);
		if (lpo.completeDelegate != null)
		{
			lpo.completeDelegate(lpo.mc);
		}
	}

	/// <summary>
	/// Floors the new position and, when moviable, shifts every tracked root clip by the
	/// difference. Moving from (10,10) to (15.7,3.2) adds (5,-7). The position is stored even when
	/// not moviable, and SideTo and CreateRootMC use it.
	/// </summary>
	private void _RefreshPosition(Vector2 p)
	{
		p = new Vector2(Mathf.Floor(p.x), Mathf.Floor(p.y));
		this._positionLast = this._position;
		this._position = p;
		if (this.isMoviable)
		{
			Vector2 delta = p - this._positionLast;
			for (int i = 0; i < this._listMovieClip.Count; i++)
			{
				this._listMovieClip[i].x = this._listMovieClip[i].x + delta.x;
				this._listMovieClip[i].y = this._listMovieClip[i].y + delta.y;
			}
		}
	}

	public virtual void Dispose()
	{
		if (this._isActivate)
		{
			this.Deactivate();
		}
		// Iterates a copy, so an element's Dispose may change _guis without breaking the
		// enumeration.
		Dictionary<string, MovieClipGUI> guis = new Dictionary<string, MovieClipGUI>(this._guis);
		foreach (KeyValuePair<string, MovieClipGUI> pair in guis)
		{
			pair.Value.Dispose();
		}
		this._guis.Clear();
		this._timers.Clear();
		this._listPlay.Clear();
        // Removes the screen registered under the type name, matching AddScreen(Vector2).
        this.RemoveScreen();
	}

	public virtual void StopVoice()
	{
		// The cast and call below follow the same manager choice as every sound and screen method
		// that follows.
		if (!this.isAltManager)
		{
			((BaseGUIManager)this.gui).StopVoice();
		}
		else
		{
			((BaseGUIManagerRunner)this.guiAlt).StopVoice();
		}
	}

	public virtual void DoSoundVoice(string name)
	{
		if (!this.isAltManager)
		{
			((BaseGUIManager)this.gui).DoSoundVoice(name);
		}
		else
		{
			((BaseGUIManagerRunner)this.guiAlt).DoSoundVoice(name);
		}
	}

	public virtual void PlaySoundVoiceReplay(string name)
	{
		if (!this.isAltManager)
		{
			((BaseGUIManager)this.gui).PlaySoundVoiceReplay(name);
		}
		else
		{
			((BaseGUIManagerRunner)this.guiAlt).PlaySoundVoiceReplay(name);
		}
	}

	public virtual void PlaySoundVoice(string name)
	{
		if (!this.isAltManager)
		{
			((BaseGUIManager)this.gui).PlaySoundVoice(name);
		}
		else
		{
			((BaseGUIManagerRunner)this.guiAlt).PlaySoundVoice(name);
		}
	}

	public virtual void PlaySoundSfx(string name)
	{
		if (!this.isAltManager)
		{
			((BaseGUIManager)this.gui).PlaySoundSfx(name);
		}
		else
		{
			((BaseGUIManagerRunner)this.guiAlt).PlaySoundSfx(name);
		}
	}

    public virtual void PlaySoundSfxAdditive(string name)
    {
        if (!this.isAltManager)
        {
            ((BaseGUIManager)this.gui).PlaySoundSfxAdditive(name);
        }
        else
        {
            ((BaseGUIManagerRunner)this.guiAlt).PlaySoundSfxAdditive(name);
        }
    }

	public virtual void AddScreen(string name, Vector2 vec)
	{
		if (!this.isAltManager)
		{
			((BaseGUIManager)this.gui).AddScreen(name, vec);
		}
		else
		{
			((BaseGUIManagerRunner)this.guiAlt).AddScreen(name, vec);
		}
	}

	public virtual void AddScreen(Vector2 vec)
	{
		this.AddScreen(base.GetType().Name, vec);
	}

	public virtual void RemoveScreen()
	{
		this.RemoveScreen(base.GetType().Name);
	}

	public virtual void RemoveScreen(string name)
	{
		if (!this.isAltManager)
		{
			((BaseGUIManager)this.gui).RemoveScreen(name);
		}
		else
		{
			((BaseGUIManagerRunner)this.guiAlt).RemoveScreen(name);
		}
	}

	public virtual string PathToSWF(string name)
	{
		return GUIManager2.PathToSWF(name);
	}

	/// <summary>
	/// The index check avoids a reorder when the clip is already topmost; the clip must be a child
	/// of the stage.
	/// </summary>
	public virtual void SetFront(MovieClip mc)
	{
		if (this._stage.getChildIndex(mc) != this._stage.numChildren - 1)
		{
			this._stage.setChildIndex(mc, this._stage.numChildren - 1);
		}
	}

	public virtual void SetBack(MovieClip mc)
	{
		if (this._stage.getChildIndex(mc) != 0)
		{
			this._stage.setChildIndex(mc, 0);
		}
	}

	/// <summary>
	/// Under the own-state rule, only the manager's current state keeps the page active.
	/// </summary>
	public virtual void InFocusMenu(string state)
	{
		if (this._onlyLifeInSelfState)
		{
			this.isActivate = this.isNowMyState;
		}
	}

	/// <summary>
	/// On a menu change the page stays active if it is the current or the previous state.
	/// Subclasses react through ChangeMenuEvent, which runs in every case.
	/// </summary>
	public virtual void ChangeMenu(string state)
	{
		if (this._onlyLifeInSelfState)
		{
			bool nowMyState = this.isNowMyState;
			if (!nowMyState)
			{
				nowMyState = this.isBefoMyState;
			}
			this.isActivate = nowMyState;
		}
		this.ChangeMenuEvent(state);
	}

	/// <summary>
	/// Queues every known localized text to be set again; _CheckLanguage applies each one once its
	/// field is on a stage.
	/// </summary>
	public virtual void SetLanguage(string name)
	{
		this._changelanguageText = new List<LanguageTextInfo>(this._languageText);
	}

	/// <summary>
	/// Covers only the tracked root clips, not their children.
	/// </summary>
	public virtual void SetAllTreeClipToFrame(string mark)
	{
		for (int i = 0; i < this._listMovieClip.Count; i++)
		{
			this.SetLanguageMC(this._listMovieClip[i], mark);
		}
	}

	public virtual void SetLanguageMC(DisplayObject d, string mark)
	{
		MovieClip movieClip = d as MovieClip;
		// Changes frame only when the clip has a frame with this label (a frame number above 0).
		if (movieClip != null && movieClip.getFrameLabel(mark) > 0)
		{
			movieClip.gotoAndStop(mark);
		}
	}

	public virtual void Send(string str)
	{
	}

	public virtual void SendMess(Message msg)
	{
	}

	public virtual void ChangeMenuEvent(string state)
	{
	}

	public virtual Vector2 position
	{
		get
		{
			return this._position;
		}
		set
		{
			this._RefreshPosition(value);
		}
	}

	public virtual float deltaTime
	{
		get
		{
			return BaseGUIManager.GetDeltaTime();
		}
	}

	public virtual LevelManager level
	{
		get
		{
			return BaseGUIManager.GetLevel();
		}
	}

	public virtual AppManager app
	{
		get
		{
			return BaseGUIManager.GetApp();
		}
	}

	public virtual GUIManager2 gui
	{
		get
		{
			return GUIManager2.GetGUI();
		}
	}

	public virtual GUIManager2Runner guiAlt
	{
		get
		{
			return (GUIManager2Runner)BaseGUIManagerRunner.GetGUI();
		}
	}

	public virtual string name
	{
		get
		{
			return this._name;
		}
	}

	public virtual bool isNowMyState
	{
		get
		{
			return this._name == (!this.isAltManager ? BaseGUIManager.GetGUI().state : BaseGUIManagerRunner.GetGUI().state);
		}
	}

	public virtual bool isBefoMyState
	{
		get
		{
			return this._name == (!this.isAltManager ? BaseGUIManager.GetGUI().befoState : BaseGUIManagerRunner.GetGUI().befoState);
		}
	}

	/// <summary>
	/// The setter acts only on a change, so root clips are never added to or removed from the stage
	/// twice.
	/// </summary>
	public virtual bool isActivate
	{
		get
		{
			return this._isActivate;
		}
		set
		{
			if (this._isActivate != value)
			{
				this._isActivate = value;
				if (value)
				{
					this.Activate();
				}
				else
				{
					this.Deactivate();
				}
			}
		}
	}

	public virtual bool isAltManager
	{
		get
		{
			return this._isAltManager;
		}
	}

	public virtual bool onlyLifeInSelfState
	{
		get
		{
			return this._onlyLifeInSelfState;
		}
		// Turning the rule off activates the page at once; turning it on keeps the page active
		// only if it is the current state.
		set
		{
			if (this._onlyLifeInSelfState != value)
			{
				this._onlyLifeInSelfState = value;
				bool nowMyState = this.isNowMyState;
				if (!nowMyState)
				{
					nowMyState = !this._onlyLifeInSelfState;
				}
				this.isActivate = nowMyState;
			}
		}
	}

    public static MovieClip CreateMovieClip(string swf, string symbolName, bool useContentDownload)
    {
        return new MovieClip(swf, symbolName);
    }
    
    public static MovieClip CreateMovieClip(string swf, string symbolName)
    {
        return CreateMovieClip(swf, symbolName, false);
    }

    /// <summary>
    /// Registers a swf and symbol pair once, with no clip yet; DownloadAndCacheMC fills the clip in
    /// later.
    /// </summary>
    public static void PopulateCachedMC(string swf, string symbolName)
    {
        if(_cachedMovieClips == null)
             _cachedMovieClips = new List<CachedMCInfo>();
                
        foreach(var mcInfo in _cachedMovieClips)
        {
            if(mcInfo.path == swf && mcInfo.key == symbolName)
            {
                D.Log(string.Format("[PageGUI] caching of {0} : {1} skipped. Object already in cache", swf, symbolName));
                return;
            }
        }
        _cachedMovieClips.Add(new CachedMCInfo(null, swf, symbolName));
    }

    /// <summary>
    /// A coroutine that runs only in the scene named "__test". It starts a download for each cached
    /// entry without a clip, then yields each frame until every entry has one. The flag keeps a
    /// second caller waiting until the first finishes.
    /// </summary>
    public static IEnumerator DownloadAndCacheMC(string id)
    {
        if(UnityEngine.Application.loadedLevelName=="__test")
        {
            // another caller may still be downloading content
            while(_isDownloadThreadActive == true)
            {   
                D.Log(id + " thread waiting...");
                yield return null;
            }

            _isDownloadThreadActive = true;

            if(_cachedMovieClips == null)
                _cachedMovieClips = new List<CachedMCInfo>();

            // This count includes entries that were already cached.
            int totalClips = _cachedMovieClips.Count;
            
            foreach(CachedMCInfo item in _cachedMovieClips)
            {
                if(item.mc != null)
                {
                    D.Log(string.Format("[PageGUI] {1}: {0} already in cache, skip downloading", item.mc.getSymbolName(), id));
                    continue;
                }

                string finalPath = "http://localhost/" + BaseGUIManager.PATH_TO_SWF + item.path;

                WWWMovieClip mc = new WWWMovieClip(finalPath, item.key);
                mc.loadTextures = true;
                mc.addEventListener(CEvent.COMPLETE, (CEvent e)=>
                {
                    // Only the first completion fills the entry; a later one is logged and
                    // discarded.
                    if(item.mc == null)
                    {
                        CachedMCInfo.totalDownloaded++;
                        item.mc = e.currentTarget as MovieClip;
                        D.Log(string.Format("[PageGUI] {1}: WWWMovieClip download completed: {0}", (e.currentTarget as MovieClip).getSymbolName(), id));
                    }
                    else
                        D.Log(string.Format("[PageGUI] {1}: {0} downloaded but it is already in cache, skip adding in list", item.mc.getSymbolName(), id));

                });

                
            } // end foreach

            
            // Finishes only once every registered entry holds a clip.
            while(IsMovieClipsCached() == false)
                yield return null;
            
            D.Log(string.Format("[PageGUI] {1}: {0} movie clips successfuly cached", totalClips, id));

            _isDownloadThreadActive = false;
        }
        else
        {
            D.Log(string.Format("[PageGUI] skip caching movie clips"));
        }
    }

	/// <summary>
	/// Returns true for an empty list; the list must already exist.
	/// </summary>
	static bool IsMovieClipsCached() 
    {
        foreach(CachedMCInfo info in _cachedMovieClips)
            if(info.mc == null)
                return false;

        return true;
	}


    [Serializable]
    partial class BufferLanguageInfo
    {
        /// <summary>
        /// Holds a text link until _CheckLanguage can resolve its path under the base clip.
        /// </summary>
        public BufferLanguageInfo(MovieClip @base, string path, string key, string font)
        {
            this.@base = @base;
            this.path = path;
            this.key = key;
            this.font = font;
        }
    }

    [Serializable]
    class LanguageTextInfo
    {
        public string path;

        public TextField text;

        public string key;

        public string font;

        /// <summary>
        /// A resolved localized text field, kept so SetLanguage can queue it again.
        /// </summary>
        public LanguageTextInfo(string path, TextField text, string key, string font)
        {
            this.path = path;
            this.text = text;
            this.key = key;
            this.font = font;
        }
    }
}
