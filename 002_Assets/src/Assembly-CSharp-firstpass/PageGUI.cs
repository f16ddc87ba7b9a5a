/*
 * Serves as the base class for a UI page made of pumpkin MovieClips. It creates root clips on the
 * shared overlay stage and tracks them, so they can be shown, hidden, shifted or removed together,
 * and it finds child objects by slash-separated paths. Extern_Update is the per-frame driver: it
 * advances the frame-range and colour animations kept in _listPlay, counts down LateCall timers,
 * runs LoadCall callbacks once the GUI reports late loading, and localises text fields queued by
 * AddTextLink once they exist and are on a stage. When onlyLifeInSelfState is set, whether the
 * page is active follows the GUI manager's state, through InFocusMenu and ChangeMenu. Static
 * members keep a shared list of clips that DownloadAndCacheMC fills and CreateMovieClip returns
 * when content download is in use.
 */
using pumpkin;
using pumpkin.display;
using pumpkin.events;
using pumpkin.swf;
using pumpkin.text;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang.Runtime;

[Serializable]
public partial class PageGUI : IDisposable {
	[Serializable]
	private partial class BufferLanguageInfo {
		/// <summary>
		/// Records a text link whose field may not exist yet; _CheckLanguage resolves path under
		/// the base clip on each update and turns it into a LanguageTextInfo once found.
		/// </summary>
		public BufferLanguageInfo(MovieClip @base, string path, string key, string font) {
			this.@base = @base;
			this.path = path;
			this.key = key;
			this.font = font;
		}
	}

	[Serializable]
	private partial class LanguageTextInfo {
		/// <summary>
		/// Describes a resolved field with its key and font; it stays in _languageText for later
		/// language switches, and stays in _changelanguageText only until it has been applied.
		/// </summary>
		public LanguageTextInfo(string path, TextField text, string key, string font) {
			this.path = path;
			this.text = text;
			this.key = key;
			this.font = font;
		}
	}

	static PageGUI() {
	}

	/// <summary>
	/// All collections are created before any other work, so subclass constructors can register
	/// clips, timers and text links at once. _isActivate is set directly, so Activate is not called
	/// here. With _onlyLifeInSelfState true, the page starts active only when the GUI state equals
	/// its runtime type name.
	/// </summary>
	protected PageGUI(GUIManager2 manager) {
		isMoviable = true;

		_onlyLifeInSelfState = true;

		_manager = manager;
		_stage = MovieClipOverlayCameraBehaviour.instance.stage;
		_listMovieClip = new List<MovieClip>();
		_listPlay = new Dictionary<MovieClip, ListPlayOpt>();
		_timers = new List<ListTimerOpt>();
		_guis = new Dictionary<string, MovieClipGUI>();
		_loadEvent = new List<Action>();
		_bufferPathLanguageText = new List<BufferLanguageInfo>();
		_languageText = new List<LanguageTextInfo>();
		_changelanguageText = new List<LanguageTextInfo>();

		_name = GetType().Name;
		_isActivate = isNowMyState || !_onlyLifeInSelfState;

		_screen = AndroidTools.GetScreenSize();
		// Every page constructor writes the device screen size into the shared stage size.
		_stage.stageWidth = _screen.x;
		_stage.stageHeight = _screen.y;
	}

	public virtual void SET(MovieClip parent) {
		_root = parent;
	}

	/// <summary>
	/// Unlike LocSet, this sets only the text and leaves the font unchanged.
	/// </summary>
	public virtual void SETT(MovieClip parent, string path, string key) {
		TextField txt = _GET(parent, path) as TextField;
		txt.text = Localization.Get(key);
	}

	public virtual void SETT(string path, string key) {
		SETT(_root, path, key);
	}

	public virtual MovieClip GET(string name) {
		return GET(_root, name);
	}

	public virtual MovieClip GET(MovieClip mc, string name) {
		return _GET(mc, name) as MovieClip;
	}

	public virtual TextField GETT(MovieClip parent, string path) {
		return _GET(parent, path) as TextField;
	}

	public virtual TextField GETT(string path) {
		return _GET(_root, path) as TextField;
	}

	/// <summary>
	/// Looks up one child per segment. Once a segment is missing, tar stays null for the remaining
	/// segments, so "panel/btn/label" with no "btn" returns null instead of throwing.
	/// </summary>
	private DisplayObject _GET(DisplayObject dob, string name) {
		string[] path = name.Split("/".ToCharArray());
		DisplayObject tar = dob;

		for (int i = 0; i < path.Length; i++) {
			if (!ReferenceEquals(tar, null)) tar = tar.getChildByName(path[i]) as DisplayObject;
		}

		return tar;
	}

	/// <summary>
	/// Color is a struct, so each channel is changed on a copy read from colorTransform, and the
	/// copy is then assigned back.
	/// </summary>
	public virtual void SetColor(MovieClip mc, Color col) {
		Color ct = mc.colorTransform;
		ct.a = col.a;
		mc.colorTransform = ct;

		ct = mc.colorTransform;
		ct.r = col.r;
		mc.colorTransform = ct;

		ct = mc.colorTransform;
		ct.g = col.g;
		mc.colorTransform = ct;

		ct = mc.colorTransform;
		ct.b = col.b;
		mc.colorTransform = ct;
	}

	public virtual void SetPos(MovieClip mc, Vector2 pos) {
		mc.x = pos.x;
		mc.y = pos.y;
	}

	/// <summary>
	/// Dictionary.Add throws on a duplicate name and the indexer in GetElement throws on an unknown
	/// one; ContainsElement or ConAndRemElement can check first.
	/// </summary>
	public virtual void AddElement(MovieClipGUI element) {
		_guis.Add(element.name, element);
	}

	public virtual MovieClipGUI GetElement(string name) {
		return _guis[name];
	}

	public virtual void RemoveElement(MovieClipGUI element) {
		_guis.Remove(element.name);
	}

	public virtual bool ContainsElement(MovieClipGUI element) {
		return ContainsElement(element.name);
	}

	public virtual bool ContainsElement(string name) {
		return _guis.ContainsKey(name);
	}

	public virtual bool ConAndRemElement(MovieClipGUI element) {
		return ConAndRemElement(element.name);
	}

	public virtual bool ConAndRemElement(string name) {
		bool con = _guis.ContainsKey(name);

		if (con) {
			_guis.Remove(name);
		}

		return con;
	}

	public virtual MovieClip CreateRootMC(string path, string symbol) {
		return CreateRootMC(path, symbol, Vector2.zero);
	}

	/// <summary>
	/// When the page is movable, the clip is offset by the page position and rounded. For example,
	/// pos (10.4, 5) with position (-80, 0) gives (-70, 5). The clip is always tracked but added to
	/// the stage only while active, so a later Activate adds it.
	/// </summary>
	public virtual MovieClip CreateRootMC(string path, string symbol, Vector2 pos) {
		MovieClip mc = CreateMovieClip(BaseGUIManager.PATH_TO_SWF + path, symbol);

		if (isMoviable) {
			mc.x = Mathf.Round(pos.x + _position.x);
			mc.y = Mathf.Round(pos.y + _position.y);
		}

		if (_isActivate) _stage.addChild(mc);
		_listMovieClip.Add(mc);

		return mc;
	}

	/// <summary>
	/// Unlike CreateRootMC, this applies no rounding.
	/// </summary>
	public virtual void MoveRootMC(MovieClip mc, Vector2 pos) {
		if (isMoviable) {
			mc.x = pos.x + _position.x;
			mc.y = pos.y + _position.y;
		}
	}

	/// <summary>
	/// Deactivate and Activate remove or add every tracked root clip without checking stage
	/// membership; the isActivate setter calls them only when the value changes.
	/// </summary>
	public virtual void Deactivate() {
		for (int i = 0; i < _listMovieClip.Count; i++) {
			_stage.removeChild(_listMovieClip[i]);
		}
	}

	public virtual void Activate() {
		for (int i = 0; i < _listMovieClip.Count; i++) {
			_stage.addChild(_listMovieClip[i]);
		}
	}

	/// <summary>
	/// Sums x and y of the object and each ancestor; it ignores scale and rotation.
	/// </summary>
	public virtual Vector2 LocalToGlobal(DisplayObject dobj) {
		Vector2 pos = Vector2.zero;

		for (DisplayObject mc = dobj; !ReferenceEquals(mc, null); mc = mc.parent) {
			pos += new Vector2(mc.x, mc.y);
		}

		return pos;
	}

	/// <summary>
	/// Side is tested as flags. Right and bottom use the space beyond TARGET_RESOLUTION_SWF: with
	/// GetWidth 1280, target 1024 and mcp.x 0, RIGHT sets x to 256 and CENTER sets it to 128.
	/// Vertical sides are applied first. TOP or BOTTOM combined with CENTER centres x and returns,
	/// so LEFT and RIGHT are then ignored.
	/// </summary>
	public virtual void SideTo(DisplayObject mc, Side side) {
		Vector2 mcp = LocalToGlobal(mc) - new Vector2(mc.x, mc.y) - _position; //позиция корня mc относительно его родителя

		if ((side & Side.BOTTOM) != 0) mc.y = Mathf.Ceil(-mcp.y + GetHeight() - BaseGUIManager.TARGET_RESOLUTION_SWF.y);
		if ((side & Side.TOP) != 0) mc.y = Mathf.Ceil(-mcp.y);

		if (((side & Side.BOTTOM) != 0 || (side & Side.TOP) != 0) && (side & Side.CENTER) != 0) {
			mc.x = Mathf.Ceil(-mcp.x + (GetWidth() - BaseGUIManager.TARGET_RESOLUTION_SWF.x) / 2);
			return;
		}

		if ((side & Side.RIGHT) != 0) mc.x = Mathf.Ceil(-mcp.x + GetWidth() - BaseGUIManager.TARGET_RESOLUTION_SWF.x);
		if ((side & Side.LEFT) != 0) mc.x = Mathf.Ceil(-mcp.x);

		// LEFT or RIGHT with CENTER centres vertically; CENTER alone centres both axes.
		if (((side & Side.LEFT) != 0 || (side & Side.RIGHT) != 0) && (side & Side.CENTER) != 0) {
			mc.y = Mathf.Ceil(-mcp.y + (GetHeight() - BaseGUIManager.TARGET_RESOLUTION_SWF.y) / 2);
			return;
		}

		if ((side & Side.CENTER) != 0) {
			mc.x = Mathf.Ceil(-mcp.x + (GetWidth() - BaseGUIManager.TARGET_RESOLUTION_SWF.x) / 2);
			mc.y = Mathf.Ceil(-mcp.y + (GetHeight() - BaseGUIManager.TARGET_RESOLUTION_SWF.y) / 2);
		}
	}

	/// <summary>
	/// A zero, unscaled timer fires only once its time is below zero. The first update after
	/// scheduling decreases it and a later update runs the callback.
	/// </summary>
	public virtual void GapCall(Action<object> callback) {
		LateCall(0, callback, null, false);
	}

	public virtual void LateCall(float time, Action<object> callback) {
		LateCall(time, callback, null, true);
	}

	public virtual void LateCall(float time, Action<object> callback, object userData) {
		LateCall(time, callback, userData, true);
	}

	public virtual void LateCall(float time, Action<object> callback, bool useTimeScale) {
		LateCall(time, callback, null, useTimeScale);
	}

	public virtual void LoadCall(Action callback) {
		_loadEvent.Add(callback);
	}

	/// <summary>
	/// Extern_Update counts timers down by Time.deltaTime when useTimeScale is set, and by the
	/// manager's deltaTime otherwise.
	/// </summary>
	public virtual void LateCall(float time, Action<object> callback, object userData, bool useTimeScale) {
		_timers.Add(new ListTimerOpt(time, callback, userData, useTimeScale));
	}

	public virtual void BreakLateCall() {
		_timers.Clear();
	}

	/// <summary>
	/// Matches by delegate Method only, ignoring the target, and removes just the first match.
	/// </summary>
	public virtual void BreakLateCall(Action<object> callback) {
		for (int i = 0; i < _timers.Count; i++) {
			if (_timers[i].callback.Method == callback.Method) {
				_timers.RemoveAt(i);
				break;
			}
		}
	}

	public virtual void ColorFromTo(MovieClip mc, Color from, Color to, float time) {
		ColorFromTo(mc, from, to, time, null);
	}

	/// <summary>
	/// Does nothing for a clip that already has an entry. The step is 1/time, so time 0.5 gives
	/// step 2 and finishes after about 0.5 seconds of manager deltaTime. The start colour is
	/// applied at once.
	/// </summary>
	public virtual void ColorFromTo(MovieClip mc, Color from, Color to, float time, Action<MovieClip> completeDelegate) {
		if (!_listPlay.ContainsKey(mc)) _listPlay.Add(mc, new ListPlayOpt(mc, from, to, 1f / time, completeDelegate));
		SetColor(mc, from);
	}

	public virtual void PlayFromTo(MovieClip mc, object from, object to, bool inclusive) {
		PlayFromTo(mc, from, to, inclusive, null);
	}

	public virtual void PlayFromTo(MovieClip mc, object from, object to) {
		PlayFromTo(mc, from, to, false, null);
	}

	public virtual void PlayFromTo(MovieClip mc, object from, object to, Action<MovieClip> completeDelegate) {
		PlayFromTo(mc, from, to, false, completeDelegate);
	}

	/// <summary>
	/// from takes _START (frame 1), _CURRENT, a frame label or a boxed int; to takes _END,
	/// _CURRENT, a label or an int. Any other type throws ArgumentException. When not inclusive,
	/// the +1 added for _END and _CURRENT cancels the later -1, so 30 total frames still end at 30,
	/// while a label at frame 20 ends at 19.
	/// </summary>
	public virtual void PlayFromTo(MovieClip mc, object from, object to, bool inclusive, Action<MovieClip> completeDelegate) {
		if (!_listPlay.ContainsKey(mc)) {
			int fr = 0, to1 = 0;
			string key = null;

			if (ReferenceEquals(from.GetType(), typeof(string))) {
				key = from as string;

				switch (key) {
					case "_START":
						fr = 1;
						break;
					case "_CURRENT":
						fr = mc.currentFrame;
						break;
					default:
						fr = mc.getFrameLabel(key);
						break;
				}
			} else if (ReferenceEquals(from.GetType(), typeof(int))) {
				fr = RuntimeServices.UnboxInt32(from);
			} else {
				throw new ArgumentException();
			}

			if (ReferenceEquals(to.GetType(), typeof(string))) {
				key = to as string;

				switch (key) {
					case "_END":
						to1 = mc.getTotalFrames() + (inclusive ? 0 : 1);
						break;
					case "_CURRENT":
						to1 = mc.currentFrame + (inclusive ? 0 : 1);
						break;
					default:
						to1 = mc.getFrameLabel(key);
						break;
				}
			} else if (ReferenceEquals(to.GetType(), typeof(int))) {
				to1 = RuntimeServices.UnboxInt32(to);
			} else {
				throw new ArgumentException();
			}

			to1 = to1 - (inclusive ? 0 : 1);

			// An empty or backward range jumps to fr and completes at once, with no entry
			// registered.
			if (fr >= to1) {
				mc.gotoAndStop(fr);

				if (completeDelegate != null) {
					completeDelegate(mc);
				}
			} else if (ReferenceEquals(mc.stage, null)) {
				mc.gotoAndStop(to1);
				_listPlay.Add(mc, new ListPlayOpt(mc, fr, to1, completeDelegate));
			} else if (fr < to1) {
				_listPlay.Add(mc, new ListPlayOpt(mc, fr, to1, completeDelegate));
				mc.gotoAndPlay(fr);
			} else {
				mc.gotoAndStop(fr);

				if (completeDelegate != null) {
					completeDelegate(mc);
				}
			}
		}
	}

	/// <summary>
	/// Stops the clip without calling its completion delegate; RemoveRootMC likewise never calls
	/// it.
	/// </summary>
	public virtual void BreakPlay(MovieClip mc) {
		if (_listPlay.ContainsKey(mc)) {
			_listPlay.Remove(mc);
			mc.stop();
		}
	}

	public virtual bool IsPlay(MovieClip mc) {
		return _listPlay.ContainsKey(mc);
	}

	public virtual void RemoveRootMC(MovieClip mc) {
		_stage.removeChild(mc);
		_listMovieClip.Remove(mc);
		if (_listPlay.ContainsKey(mc)) _listPlay.Remove(mc);
	}

	/// <summary>
	/// Converts screen size to page units: a 1920-wide screen at scale 1.5 gives 1280.
	/// </summary>
	public virtual float GetWidth() {
		return _screen.x / BaseGUIManager.scale;
	}

	public virtual float GetHeight() {
		return _screen.y / BaseGUIManager.scale;
	}

	public virtual Vector2 GetPointByScreen(Vector2 screenPoint) {
		return new Vector2(screenPoint.x / BaseGUIManager.scale, screenPoint.y / BaseGUIManager.scale);
	}

	/// <summary>
	/// Gives the page offset, in page units, that aligns a TARGET_RESOLUTION_SWF layout to a side.
	/// For example, screen 1920, target 1024 and scale 1.5 give a content width of 1536; CENTER
	/// gives -(1920-1536)/2 = -192, which is -128 after dividing by scale. Unmatched sides leave 0.
	/// </summary>
	public virtual Vector2 PagePosition(Side xS, Side yS) {
		float x = 0; float y = 0;

		switch (xS) {
			case Side.CENTER:
				x = -(_screen.x - BaseGUIManager.TARGET_RESOLUTION_SWF.x * BaseGUIManager.scale) / 2;
				break;
			case Side.LEFT:
				x = 0;
				break;
			case Side.RIGHT:
				x = -(_screen.x - BaseGUIManager.TARGET_RESOLUTION_SWF.x * BaseGUIManager.scale);
				break;
		}

		switch (yS) {
			case Side.CENTER:
				y = -(_screen.y - BaseGUIManager.TARGET_RESOLUTION_SWF.y * BaseGUIManager.scale) / 2;
				break;
			case Side.TOP:
				y = 0;
				break;
			case Side.BOTTOM:
				y = -(_screen.y - BaseGUIManager.TARGET_RESOLUTION_SWF.y * BaseGUIManager.scale);
				break;
		} 

		return new Vector2(x, y) / BaseGUIManager.scale;
	}

	/// <summary>
	/// Finished animations are collected and ended after the loop, because _EndAnim removes entries
	/// from _listPlay, which must not change while it is enumerated.
	/// </summary>
	public virtual void Extern_Update() {
		List<ListPlayOpt> endOpt = new List<ListPlayOpt>();

		foreach (KeyValuePair<MovieClip, ListPlayOpt> opt in _listPlay) {
			MovieClip mc = opt.Value.mc;
			int anim_type = opt.Value.type;

			if (anim_type == 0) {
				int end = opt.Value.endFrame;

				if (mc.currentFrame >= end || ReferenceEquals(mc.stage, null)) {
					endOpt.Add(opt.Value);
				}
			} else if (anim_type == 1) {
				float complete = opt.Value.complete;

				if (complete > 1) {
					endOpt.Add(opt.Value);
				}

				Color start = opt.Value.startColor;
				Color end = opt.Value.endColor;

				SetColor(mc, Color.Lerp(start, end, complete));
				opt.Value.complete = opt.Value.complete + opt.Value.step * deltaTime;
			}
		}

		if (endOpt.Count > 0) {
			for (int i = 0; i < endOpt.Count; i++) {
				_EndAnim(endOpt[i]);
			}
		}

		// A due timer is removed and i is stepped back before its callback runs. Any timers the
		// callback adds are appended and reached later in this same loop.
		for (int i = 0; i < _timers.Count; i++) {
			if (_timers[i].time < 0) {
				ListTimerOpt timer = _timers[i];
				_timers.RemoveAt(i--);
				timer.callback(timer.userData);
			} else {
				_timers[i].time -= (!_timers[i].useTimeScale) ? deltaTime : Time.deltaTime;
			}
		}

		// Load callbacks run together, once, when IsLateLoaded is true, and are then cleared.
		if (_loadEvent.Count > 0 && BaseGUIManager.GetGUI().IsLateLoaded()) {
			for (int i = 0; i < _loadEvent.Count; i++) {
				_loadEvent[i]();
			}

			_loadEvent.Clear();
		}

		_CheckLanguage();
	}

	public virtual void AddTextLink(MovieClip @base, string path, string key, string font) {
		_bufferPathLanguageText.Add(new BufferLanguageInfo(@base, path, key, font));
	}

	/// <summary>
	/// The first pass moves each found link into both lists. The second applies localisation only
	/// to fields currently on a stage, so the rest wait for later updates.
	/// </summary>
	private void _CheckLanguage() {
		for (int i = 0; i < _bufferPathLanguageText.Count; i++) {
			BufferLanguageInfo item = _bufferPathLanguageText[i];
			TextField textField = GETT(item.@base, item.path);

			if (!ReferenceEquals(textField, null)) {
				LanguageTextInfo next = new LanguageTextInfo(item.path, textField, item.key, item.font);

				_languageText.Add(next);
				_changelanguageText.Add(next);

				_bufferPathLanguageText.RemoveAt(i--);
			}
		}

		for (int i = 0; i < _changelanguageText.Count; i++) {
			if (!ReferenceEquals(_changelanguageText[i].text.stage, null)) {
				LocSet(_changelanguageText[i].text, _changelanguageText[i].key, _changelanguageText[i].font);
				_changelanguageText.RemoveAt(i--);
			}
		}
	}

	/// <summary>
	/// Sets the font for the key before setting the text.
	/// </summary>
	public virtual void LocSet(TextField text, string key, string font) {
		FontManager.Set(text, key, font);
		text.text = Localization.Get(key);
	}

	private void _EndAnim(ListPlayOpt lpo) {
		BreakPlay(lpo.mc);

		if (lpo.completeDelegate != null) {
			lpo.completeDelegate(lpo.mc);
		}
	}

	/// <summary>
	/// Floors the new position, so (12.7, -3.2) becomes (12, -4). When the page is movable, every
	/// root clip is shifted by the change, which keeps it at the same offset from the page.
	/// </summary>
	private void _RefreshPosition(Vector2 p) {
		p = new Vector2(Mathf.Floor(p.x), Mathf.Floor(p.y));

		_positionLast = _position;
		_position = p;

		if (isMoviable) {
			Vector2 dif = p - _positionLast;

			for (int i = 0; i < _listMovieClip.Count; i++) {
				_listMovieClip[i].x += dif.x;
				_listMovieClip[i].y += dif.y;
			}
		}
	}

	/// <summary>
	/// _guis is copied first, so the loop does not enumerate the dictionary while element Dispose
	/// calls run. Root clips leave the stage but stay in _listMovieClip, and the screen registered
	/// under the type name is removed.
	/// </summary>
	public virtual void Dispose() {
		if (isActivate) Deactivate();

		Dictionary<string, MovieClipGUI> cacheDict = new Dictionary<string,MovieClipGUI>(_guis);

		foreach (KeyValuePair<string, MovieClipGUI> v in cacheDict) {
			v.Value.Dispose();
		}

		_guis.Clear();
		_timers.Clear();
		_listPlay.Clear();

		RemoveScreen();
	}

	/// <summary>
	/// Sound calls go to the GUI returned by BaseGUIManager.GetGUI, not to the manager passed to
	/// the constructor.
	/// </summary>
	public virtual void StopVoice() {
		gui.StopVoice();
	}

	public virtual void DoSoundVoice(string name) {
		gui.DoSoundVoice(name);
	}

	public virtual void PlaySoundVoiceReplay(string name) {
		gui.PlaySoundVoiceReplay(name);
	}

	public virtual void PlaySoundVoice(string name) {
		gui.PlaySoundVoice(name);
	}

	public virtual void PlaySoundSfx(string name) {
		gui.PlaySoundSfx(name);
	}

	public virtual void PlaySoundSfxAdditive(string name) {
		gui.PlaySoundSfxAdditive(name);
	}

	public virtual void AddScreen(string name, Vector2 vec) {
		gui.AddScreen(name, vec);
	}

	/// <summary>
	/// Uses the type name as key, matching the RemoveScreen() call in Dispose.
	/// </summary>
	public virtual void AddScreen(Vector2 vec) {
		AddScreen(GetType().Name, vec);
	}

	public virtual void RemoveScreen() {
		RemoveScreen(GetType().Name);
	}

	public virtual void RemoveScreen(string name) {
		gui.RemoveScreen(name);
	}

	public virtual string PathToSWF(string name) {
		return _manager.PathToSWF(name);
	}

	/// <summary>
	/// Moves the clip to the top stage index, changing it only when the clip is not already there.
	/// </summary>
	public virtual void SetFront(MovieClip mc) {
		if (_stage.getChildIndex(mc) != _stage.numChildren - 1) _stage.setChildIndex(mc, _stage.numChildren - 1);
	}

	public virtual void SetBack(MovieClip mc) {
		if (_stage.getChildIndex(mc) != 0) _stage.setChildIndex(mc, 0);
	}

	/// <summary>
	/// With onlyLifeInSelfState set, the page is active only while its state is current; ChangeMenu
	/// also keeps it active when it was the previous state.
	/// </summary>
	public virtual void InFocusMenu(string state) {
		if (onlyLifeInSelfState) isActivate = isNowMyState;
	}

	public virtual void ChangeMenu(string state) {
		if (onlyLifeInSelfState) isActivate = isNowMyState || isBefoMyState;
		ChangeMenuEvent(state);
	}

	/// <summary>
	/// Requeues every resolved field, so the next update reapplies its key and font.
	/// </summary>
	public virtual void SetLanguage(string name) {
		_changelanguageText = new List<LanguageTextInfo>(_languageText);
	}

	/// <summary>
	/// Affects root clips only; each jumps to the label only if getFrameLabel reports it above 0.
	/// </summary>
	public virtual void SetAllTreeClipToFrame(string mark) {
		for (int i = 0; i < _listMovieClip.Count; i++) {
			SetLanguageMC(_listMovieClip[i], mark);
		}
	}

	public virtual void SetLanguageMC(DisplayObject d, string mark) {
		MovieClip mc = d as MovieClip;

		if (!ReferenceEquals(mc, null)) {
			if (mc.getFrameLabel(mark) > 0) mc.gotoAndStop(mark);
		}
	}

	/// <summary>
	/// Empty hooks for subclasses to override.
	/// </summary>
	public virtual void Send(String str) {

	}

	public virtual void SendMess(Message msg) {

	}

	public virtual void ChangeMenuEvent(string state) {

	}

	/// <summary>
	/// Setting the position goes through _RefreshPosition, which floors it and shifts the clips.
	/// </summary>
	public virtual Vector2 position {
		get {
			return _position;
		}
		set {
			_RefreshPosition(value);
		}
	}

	public virtual float deltaTime {
		get {
			return BaseGUIManager.GetDeltaTime();
		}
	}

	public virtual LevelManager level {
		get {
			return BaseGUIManager.GetLevel();
		}
	}

	public virtual AppManager app {
		get {
			return BaseGUIManager.GetApp();
		}
	}
	
	public virtual GUIManager2 gui {
		get {
			return BaseGUIManager.GetGUI();
		}
	}

	public virtual string name {
		get {
			return _name;
		}
	}

	public virtual bool isNowMyState {
		get {
			return _name == BaseGUIManager.GetGUI().state;
		}
	}

	public virtual bool isBefoMyState {
		get {
			return _name == BaseGUIManager.GetGUI().befoState;
		}
	}

	public virtual bool isActivate {
		get {
			return _isActivate;
		}
		set {
			if (_isActivate != value) {
				_isActivate = value;

				if (value) {
					Activate();
				} else {
					Deactivate();
				}
			}
		}
	}

	/// <summary>
	/// Turning this off makes the page active whatever the GUI state is.
	/// </summary>
	public virtual bool onlyLifeInSelfState {
		get {
			return _onlyLifeInSelfState;
		}
		set {
			if (_onlyLifeInSelfState != value) {
				_onlyLifeInSelfState = value;
				isActivate = isNowMyState || !_onlyLifeInSelfState;
			}
		}
	}

	/// <summary>
	/// With content download, the PATH_TO_SWF prefix is stripped to match cache keys, and the same
	/// cached instance is returned for each request. If nothing matches or the clip is not
	/// downloaded yet, null is returned.
	/// </summary>
	public static MovieClip CreateMovieClip(string swf, string symbolName, bool useContentDownload) {
		MovieClip mc = null;

		if (useContentDownload) {
			swf = swf.Replace(BaseGUIManager.PATH_TO_SWF, string.Empty);

			foreach (CachedMCInfo item in _cachedMovieClips) {
				if (item.path == swf && item.key == symbolName) {
					mc = item.mc;
					break;
				}
			}


		} else {
			mc = new MovieClip(swf, symbolName);
		}

		return mc;
	}

	public static MovieClip CreateMovieClip(string swf, string symbolName) {
		return CreateMovieClip(swf, symbolName, BaseGUIManager.GetApp().useContentDownload);
	}

	/// <summary>
	/// Registers a path and symbol with no clip yet; repeated pairs are ignored.
	/// </summary>
	public static void PopulateCachedMC(string swf, string symbolName) {
		if (ReferenceEquals(_cachedMovieClips, null)) _cachedMovieClips = new List<CachedMCInfo>();

		foreach (CachedMCInfo item in _cachedMovieClips) {
			if (item.path == swf && item.key == symbolName) {
				return;
			}
		}

		_cachedMovieClips.Add(new CachedMCInfo(null, swf, symbolName));
	}

	/// <summary>
	/// Runs only in the __test scene or with content download. It waits while another run holds
	/// _isDownloadThreadActive, starts a WWWMovieClip for each entry without a clip, and yields
	/// every frame until all entries have one.
	/// </summary>
	public static IEnumerator DownloadAndCacheMC(string id) {
		if (Application.loadedLevelName == "__test" || BaseGUIManager.GetApp().useContentDownload) {
			while (_isDownloadThreadActive == true) {
				yield return null;
			}

			_isDownloadThreadActive = true;
			if (ReferenceEquals(_cachedMovieClips, null)) _cachedMovieClips = new List<CachedMCInfo>();

			foreach (CachedMCInfo item in _cachedMovieClips) {
				if (!ReferenceEquals(item.mc, null)) continue;
				string finalPath = "http://localhost/" + BaseGUIManager.PATH_TO_SWF + item.path;

				WWWMovieClip mc = new WWWMovieClip(finalPath, item.key);
				mc.loadTextures = true;

				mc.addEventListener(
					CEvent.COMPLETE,
					delegate(CEvent e) {
					// Each foreach iteration has its own item, so every handler fills the entry it
					// was created for, and only the first completion counts.
					CachedMCInfo mci = item;
					if (ReferenceEquals(mci.mc, null)) {
						CachedMCInfo.totalDownloaded++;
						mci.mc = e.currentTarget as MovieClip;
					}
				});
			}

			while (!IsMovieClipsCached())
				yield return null;

			_isDownloadThreadActive = false;
		} else {
			yield break;
		}
	}

	/// <summary>
	/// Returns true for an empty list.
	/// </summary>
	private static bool IsMovieClipsCached() {
		foreach(CachedMCInfo item in _cachedMovieClips) if(ReferenceEquals(item.mc, null)) return false;
		return true;
	}
}
