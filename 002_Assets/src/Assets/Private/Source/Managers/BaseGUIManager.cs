/*
 * Runs the Flash-based GUI as a MonoBehaviour. In Awake it clones the GUI camera, derives a
 * uniform stage scale from the screen width, registers itself as the shared instance and adds a
 * "Zero" screen at the origin. Start creates the initial pages and the loading page, which blocks
 * all pages until a timed chain of LateCall/GapCall callbacks disposes it. Each Update measures
 * frame time, ticks every page, and eases the manager position toward the screen stored for the
 * current state; every position change shifts all pages by the same rounded offset. Pages are
 * built by reflection and kept in a list plus a name-keyed dictionary.
 */
using System;
using System.Collections.Generic;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class BaseGUIManager : MonoBehaviourUtils
{
	public GameObject cameraGUI;
	public float timeShowZenmeNix;
	public float timeForHideZenmeNix;
	public float speedChangePage;
	public TypeActGui typeGuiInit;
	public string initLoadingPage;
	public List<string> initPage;
	[NonSerialized]
	public static float scale;
	[NonSerialized]
	public static string PATH_TO_SWF = "Flash/";
	[NonSerialized]
	public static Vector2 TARGET_RESOLUTION_SWF = new Vector2(1024f, 768f);
	[NonSerialized]
	public static bool isMenuShowFirst = true;
	[NonSerialized]
	public static Vector2 convertFactor;
	[NonSerialized]
	protected static AppManager _appManager;
	[NonSerialized]
	protected static LevelManager _levelManager;
	[NonSerialized]
	protected static AchiManager _achiManager;
	[NonSerialized]
	private static float _deltaTime;
	[NonSerialized]
	protected static GUIManager2 _inst;
	protected string _state;
	protected string _befoState;
	private Vector2 _position;
	private Vector2 _positionLast;
	private Dictionary<string, Vector2> _positionsCamera;
	private bool _isBlock;
	private int _deltaTimeTemp;
	private GameObject _cameraInstGUI;
	private SoundObject _soundObject;
	private string _stateTemp;
	private Vector2 _positionTemp;
	private float _velocityX;
	private float _velocityY;
	private Transform _transformSound;
	private Transform _transformVoice;
	private AudioClip _clipVoice;

	/// <summary>
	/// Defaults apply before the Inspector's serialized values; "Zero" matches the screen added in
	/// Awake, so the camera target resolves from the first frame.
	/// </summary>
	public BaseGUIManager()
	{
		timeShowZenmeNix = 3;
		timeForHideZenmeNix = 1;
		speedChangePage = 0.1f;
		typeGuiInit = TypeActGui.GAME;
		_state = "Zero";
		_befoState = "Zero";
		_stateTemp = "Zero";
	}

	protected override void Awake()
	{
		base.Awake();
		_cameraInstGUI = (GameObject)Instantiate(this.cameraGUI);
		_cameraInstGUI.name = "_CameraGUI";
		// The stage scales uniformly by width against the 1024-wide Flash target, for example a
		// 2048-pixel-wide screen gives 2 on both axes.
		scale = (float)Screen.width / TARGET_RESOLUTION_SWF.x;
		// The cast throws InvalidCastException unless this component is a GUIManager2, so only
		// that subclass can be used.
		_inst = (GUIManager2)this;
		MovieClipOverlayCameraBehaviour.overlayCameraName = "_CameraGUI";
		MovieClipOverlayCameraBehaviour.instance.stageScale = new Vector2(scale, scale);
		this._pages = new List<PageGUI>();
		this._pagesDict = new Dictionary<string, PageGUI>();
		this._positionsCamera = new Dictionary<string, Vector2>();
		Messenger.instance.Listen("level", this);
		Messenger.instance.Listen("ui", this);
		Messenger.instance.Listen("hunt", this);
		AddScreen("Zero", new Vector2(0, 0));
	}

	public override void InFocusMenu()
	{
		for (int i = 0; i < this._pages.Count; i++)
			this._pages[i].InFocusMenu(this._state);
	}

	public override void _ChangeMenu(MessageChangeMenu msg)
	{
		for (int i = 0; i < this._pages.Count; i++)
			this._pages[i].ChangeMenu(msg.state);
	}

	private void _Event_Timer_Deactivate(object obj)
	{
		// While a level is still loading, the handler passes itself to GapCall again; only after
		// loading ends is the deactivation sequence started.
		if (Application.isLoadingLevel)
			this.GapCall(_Event_Timer_Deactivate);
		else
			this.GapCall(_ => this._LoadingDeactivate());
	}

	private void _LoadingActivate()
	{
		// With no loading page configured, nothing is shown and isBlock is left as it was.
		if (string.IsNullOrEmpty(this.initLoadingPage))
			return;
		
		// A second call while the loading page exists creates no duplicate and schedules no second
		// timer, but still re-blocks the pages.
		if (RuntimeServices.EqualityOperator(this._loadingPage, null))
		{
			this._loadingPage = this._ActivatePage(this.initLoadingPage);
			this._loadingPage.isMoviable = false;
			// Only the first showing waits: timeShowZenmeNix on iPad, twice that elsewhere (3
			// versus 6 with the defaults); later showings go straight to the load check.
			if (BaseGUIManager.isMenuShowFirst)
				if (Helpers.IsiPad())
					this.LateCall(this.timeShowZenmeNix, _Event_Timer_Deactivate, null, false);
				else
					this.LateCall(this.timeShowZenmeNix * 2, _Event_Timer_Deactivate, null, false);
			else
				this.GapCall(_Event_Timer_Deactivate);
		}

		this.isBlock = true;
	}

	private void _LoadingDeactivate()
	{
		// The first time, the page is told to "hide" and given timeForHideZenmeNix (1 by default)
		// to animate out; later it is removed after 0.3.
		if(BaseGUIManager.isMenuShowFirst){
			this._loadingPage.Send("hide");
			this.LateCall(this.timeForHideZenmeNix, _LoadingDeactivateImmediate, null, false);
		}else
			this.LateCall(.3f, _LoadingDeactivateImmediate, null, false);
	}
	
	private void _LoadingDeactivateImmediate(object obj){
		this._DeactivatePage(this._loadingPage); 
		this._loadingPage = null;
		this.isBlock = false;
		// The flag is static, so it stays false for any later manager instance.
		BaseGUIManager.isMenuShowFirst = false;
	}

	protected override void Start()
	{
		// Seeding the tick count here keeps the first Update's delta from covering the time before
		// Start.
		this._deltaTimeTemp = Environment.TickCount;
		this.StartActivePage();
	}

	protected override void StartActivePage()
	{
		if (!RuntimeServices.EqualityOperator(this.initPage, null))
		{
			for (int i = 0; i < this.initPage.Count; i++)
			{
				PageGUI p = this._ActivatePage(this.initPage[i]);
				// Each initial page is offset by the current manager position so it lines up with
				// pages already moved with the camera.
				p.position += this._position;
			}
		}
		this._LoadingActivate();
	}

	protected override void Update() {
		base.Update();

		// TickCount is in milliseconds, so a 16 ms gap gives 0.016; this value also drives the
		// SmoothDamp easing below.
		BaseGUIManager._deltaTime = (Environment.TickCount - this._deltaTimeTemp) / 1000f;
		this._deltaTimeTemp = Environment.TickCount;
		
		for (int i = 0; i < this._pages.Count; i++) 
			this._pages[i].Extern_Update();

		// An unknown state has no stored screen, so the camera stays where it is.
		this._SetPositionCamera(this.speedChangePage);
	}

	public override void SetStateImmediatly(string state)
	{
		// The state is set through the static instance, then the camera jumps to that state's
		// screen in one call.
		GUIManager2.GetGUI().state = state;
		this.SetPositionCameraImmediatly();
	}
	
	public override void SetPositionCameraImmediatly()
	{
		this._SetPositionCamera(0);
	}

	private void _SetPositionCamera(float factor)
	{
		Vector2 target;
		target = default(Vector2);
		// SmoothDamp keeps its velocities in fields between frames; speedChangePage is the smooth
		// time, so 0 makes the move effectively instant.
		if(this._positionsCamera.TryGetValue(this._state, out target)){
			this._positionTemp.x = Mathf.SmoothDamp(this._positionTemp.x, target.x, ref this._velocityX, factor, float.PositiveInfinity, BaseGUIManager._deltaTime);
			this._positionTemp.y = Mathf.SmoothDamp(this._positionTemp.y, target.y, ref this._velocityY, factor, float.PositiveInfinity, BaseGUIManager._deltaTime);
			// Within 2 units the axis snaps, for example -1022.5 toward -1024 becomes -1024, so
			// the equality test below can succeed.
			if (!(Mathf.Abs(this._positionTemp.x - target.x) > 2f))
				this._positionTemp.x = target.x;
			if (!(Mathf.Abs(this._positionTemp.y - target.y) > 2f))
				this._positionTemp.y = target.y;
			this.position = this._positionTemp;
			// InFocusMenu fires once per state change, only when the rounded position equals the
			// target exactly.
			if(this._stateTemp != this._state && this.position == target){
				this._stateTemp = this._state;
				this.InFocusMenu();
			}
		}
	}

	public override PageGUI ActivatePage(string name)
	{
		PageGUI pg = this._ActivatePage(name);
		// Public activation offsets the new page by the manager position; the private overload
		// used for the loading page does not.
		pg.position = pg.position + this._position;
		return pg;
	}
	
	public override void DeactivatePage(PageGUI pg)
	{
		this._DeactivatePage(pg);
	}
	
	private PageGUI _ActivatePage(string name)
	{
		// An unknown type name gives a null Type, which makes Activator.CreateInstance throw.
		return this._ActivatePage(Type.GetType(name));
	}
	
	private PageGUI _ActivatePage(Type type)
	{
		object[] o = new object[1];
		o[0] = this;
		// The page type needs a constructor taking this manager as its single argument.
		PageGUI pg = Activator.CreateInstance(type, o) as PageGUI;
		// Dictionary.Add throws if a page of the same type name is already active, so each page
		// type can be active only once.
		_pagesDict.Add(type.Name, pg);
		_pages.Add(pg);
		return pg;
	}

	private void _DeactivatePage(PageGUI pg)
	{
		// Only the first matching entry is disposed and removed; a page not in the list is
		// ignored.
		for (int i = 0; i < this._pages.Count; i++)
			if (RuntimeServices.EqualityOperator(this._pages[i], pg))
			{
				this._pages[i].Dispose();
				this._pagesDict.Remove(pg.name);
				this._pages.RemoveAt(i);
				break;
			}
	}

	public override void _StartLoadLevel(MessageStartLoadLevel msg)
	{
		this._LoadingActivate();
	}

	public override bool IsLoaded()
	{
		return !Application.isLoadingLevel;
	}

	public override bool IsLateLoaded()
	{
		// Counts as loaded only once the loading page has been disposed and no level is loading.
		bool ret = Boo.Lang.Runtime.RuntimeServices.EqualityOperator(this._loadingPage, null);
		if (ret)
		{
			ret = this.IsLoaded();
		}
		return ret;
	}

	public override void DoSoundVoice(string name)
	{
		this.DoSoundVoice(Managers.GetSound().GetAudio(name, true));
	}

	protected override void DoSoundVoice(AudioClip clip)
	{
		// Played without keeping its transform, so StopVoice cannot stop this voice.
		Managers.GetSound().DoAudio(SoundType.Voice, clip);
	}

	public override void PlaySoundVoiceReplay(string name)
	{
		// Always restarts, and leaves _clipVoice unchanged.
		if(this._transformVoice != null)
			Managers.GetSound().StopAudio(this._transformVoice);
		this._transformVoice = Managers.GetSound().PlayAudio(SoundType.Voice, Managers.GetSound().GetAudio(name, true));
	}
	
	public override void PlaySoundVoice(string name)
	{
		AudioClip a = Managers.GetSound().GetAudio(name, true);
		// Starts only when the clip differs from the last one started here; StopVoice does not
		// clear _clipVoice, so the same name is not replayed after a stop.
		if(this._clipVoice != a){
			if(this._transformVoice != null)
				Managers.GetSound().StopAudio(this._transformVoice);
			this._transformVoice = Managers.GetSound().PlayAudio(SoundType.Voice, a);
			this._clipVoice = a;
		}
	}
	
	public override void StopVoice()
	{
		if(this._transformVoice != null)
			Managers.GetSound().StopAudio(this._transformVoice);
		this._transformVoice = null;
	}
	
	protected override void PlaySoundSfx(AudioClip clip)
	{
		// Only one tracked effect plays at a time; the additive variants neither stop it nor are
		// tracked.
		if(this._transformSound != null)
			Managers.GetSound().StopAudio(this._transformSound);
		this._transformSound = Managers.GetSound().PlayAudio(SoundType.Sfx, clip);
	}

	public override void PlaySoundSfx(string name)
	{
		this.PlaySoundSfx(Managers.GetSound().GetAudio(name, false));
	}
	
	protected override void PlaySoundSfxAdditive(AudioClip clip)
	{	
		Managers.GetSound().PlayAudio(SoundType.Sfx, clip);
	}
	
	public override void PlaySoundSfxAdditive(string name)
	{
		this.PlaySoundSfxAdditive(Managers.GetSound().GetAudio(name, false));
	}

	private void _RefreshPosition(Vector3 p)
	{
		// Rounding keeps pages on whole pixels, for example moving from (0,0) to (-512.4,0) shifts
		// every page by (-512,0).
		p = new Vector2(Mathf.Round(p.x), Mathf.Round(p.y));
		this._positionLast = this._position;
		this._position = p;
		Vector2 diff = (Vector2)p - this._positionLast;
		for (int i = 0; i < this._pages.Count; i++) {
			this._pages[i].position = this._pages[i].position + diff;
		}
	}

	public override void AddScreen(string state, Vector2 v)
	{
		// Screen offsets are stored negated, so a screen at (1024,0) sends the manager to
		// (-1024,0); reusing a state name, including "Zero", throws.
		this._positionsCamera.Add(state, new Vector2(-v.x, -v.y));
	}

	public override void RemoveScreen(string state)
	{
		this._positionsCamera.Remove(state);
	}

	public override void BlockAllExcept(PageGUI exceptPage)
	{
		// The excepted page is left untouched, and _isBlock is not changed here or in UnblockAll.
		for(int i = 0; i < this._pages.Count; i++)
			if(!Boo.Lang.Runtime.RuntimeServices.EqualityOperator(exceptPage, this._pages[i])){
				this._pages[i].isBlock = true;
		}
	}

	public override void UnblockAll()
	{
		for(int i = 0; i < this._pages.Count; i++){
			this._pages[i].isBlock = false;
		}
	}

	public override bool isBlock
	{
		get
		{
			return this._isBlock;
		}
		set
		{
			// Pages are updated only when the flag actually changes, so a page-level change made
			// through BlockAllExcept stays in place until the flag flips.
			if (this._isBlock != value)
			{
				this._isBlock = value;
				for (int i = 0; i < this._pages.Count; i++)
					this._pages[i].isBlock = this._isBlock;
			}
		}
	}

	public override PageGUI GetPage(string name)
	{
		// Returns null for a name not currently active.
		return (!this.IsPage(name)) ? null : this._pagesDict[name];
	}

	public override bool IsPage(string name)
	{
		return this._pagesDict.ContainsKey(name);
	}

	public static float GetDeltaTime()
	{
		return _deltaTime;
	}

	public static LevelManager GetLevel()
	{
		return _levelManager;
	}

	public static AppManager GetApp()
	{
		return _appManager;
	}

	public static AchiManager GetAchi()
	{
		return _achiManager;
	}

	public static BaseGUIManager GetGUI()
	{
		return _inst;
	}

	public override Vector2 position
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

	public override string befoState
	{
		get
		{
			return this._befoState;
		}
	}

	public override string state
	{
		get
		{
			return this._state;
		}
		set
		{
			// Assigning the current state again does nothing; otherwise the old state becomes
			// befoState, and the new one is picked up by the camera easing on the next Update.
			if (this._state != value)
			{
				this._befoState = this._state;
				this._state = value;
				this._RefreshState();
				// The message object is not kept, so any effect it has comes from its constructor.
				new MessageChangeMenu(this._state);
			}
		}
	}

	protected override void _RefreshState()
	{
	}

	// GUIManager2 overrides these (the message handlers are called by Messenger, OnEnable/OnDisable/OnApplicationPause by the engine).
	public virtual void OnEnable() {}
	public virtual void OnDisable() {}
	public virtual void OnApplicationPause() {}
	public virtual void _SendPage(string str) {}
	public virtual bool IsTutorialActivate(bool useHideTutorial) { return false; }
	public virtual void TutorialActivate(bool useHideTutorial) {}
	public virtual bool TutorialActivate(bool useHideTutorial, bool isActivate) { return false; }
	public virtual bool isCompleteFirstLevel { get { return false; } }
	public virtual void SyncMainFingerWithWorldPosition(Vector3 position) {}
	public virtual float GetZoomedMainFingerZoneRadius() { return 0; }
	public virtual float GetZoomedMainFingerTargetRadius() { return 0; }
	public virtual void _OnScore(MessageOnScore msg) {}
	public virtual void _OnAchievement(MessageOnAchievement msg) {}
	public virtual void _OnLevelSuccess(MessageOnLevelSuccess msg) {}
	public virtual void _OnLevelFail(MessageOnLevelFail msg) {}
	public virtual void _OnDiePrey(MessageOnDiePrey msg) {}
	public virtual void _OnTutorial(MessageOnTutorial msg) {}
	public virtual void _BuyIAP(MessageBuyIAP msg) {}
	public virtual void _BuySuccessIAP(MessageBuySuccessIAP msg) {}
	public virtual void _BuyCanceledIAP(MessageBuyCanceledIAP msg) {}
	public virtual void _BuyFailedIAP(MessageBuyFailedIAP msg) {}
	public virtual void _OnRestoreIAP(MessageOnRestoreIAP msg) {}
	public virtual void _OnRestoreSuccessIAP(MessageOnRestoreSuccessIAP msg) {}
	public virtual void _OnRestoreFailedIAP(MessageOnRestoreFailedIAP msg) {}
}
