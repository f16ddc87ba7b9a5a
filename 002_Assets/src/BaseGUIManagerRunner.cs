/*
 * Runs the Flash-based GUI layer: it keeps the active PageGUI instances, moves them together as
 * one virtual camera and fronts sound playback for them. Awake clones the GUI camera, derives the
 * stage scale from screen width, listens on the "level", "ui" and "hunt" channels and registers
 * the "Zero" screen. Each Update measures elapsed time, ticks every page and eases the shared
 * position toward the offset stored for the current state. Pages are shifted by each frame's delta
 * rather than placed absolutely, so a page created later is offset by the current position. When
 * the eased position reaches a new state's offset, every page gets InFocusMenu.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.anim;
using pumpkin.events;
using pumpkin.swf;
using M=pumpkin.swf.MovieClipPlayer;

[System.Serializable]
public class BaseGUIManagerRunner : MonoBehaviourUtils {
	
	[System.NonSerialized]
	public static string PATH_TO_SWF = "Flash/";
	[System.NonSerialized]
	public static Vector2 TARGET_RESOLUTION_SWF = new Vector2(1024, 768);
	
	/// <summary>
	/// Width ratio against the 1024-wide target, used for both axes; e.g. a 2048-pixel-wide screen
	/// gives 2.
	/// </summary>
	[System.NonSerialized]
	public static float scale;
	[System.NonSerialized]
	public static Vector2 convertFactor;
	[System.NonSerialized]
	public static bool isMenuShowFirst = true;
	
	public GameObject cameraGUI;
	public float timeShowBlackFox = 3;
	public float timeForHideBlackFox = 1;
	public float speedChangePage = 0.1f;
	
	/// <summary>
	/// Current and previous menu state; the state setter copies the old value into _befoState
	/// before replacing it.
	/// </summary>
	protected string _state = "Zero";
	protected string _befoState = "Zero";
	private Vector2 _position;
	private Vector2 _positionLast;
	
	/// <summary>
	/// Last state whose camera move finished; InFocusMenu fires once each time _state differs from
	/// this and the camera has arrived.
	/// </summary>
	private string _stateTemp = "Zero";
	/// <summary>
	/// Camera targets per state, stored negated by AddScreen.
	/// </summary>
	private Dictionary<string,Vector2> _positionsCamera = new Dictionary<string,Vector2>();
	
	private bool _isBlock;
	
	/// <summary>
	/// Seconds between the last two Updates, taken from Environment.TickCount rather than
	/// Time.deltaTime.
	/// </summary>
	[System.NonSerialized]
	static float _deltaTime;
	private int _deltaTimeTemp;
	
	private GameObject _cameraInstGUI;
	
	private SoundObject _soundObject;
	
	public string initLoadingPage;
	public List<string> initPage;
	
	[System.NonSerialized]
	static BaseGUIManagerRunner _inst;
	
	protected override void Awake() {
		base.Awake();
		
		// The clone is renamed so the overlay camera lookup below can find it by that name.
		_cameraInstGUI = Instantiate(cameraGUI) as GameObject;
		_cameraInstGUI.name = "_CameraGUI";
		
		scale = Screen.width / TARGET_RESOLUTION_SWF.x;
		BaseGUIManager.scale = scale;
		
		_inst = this;
		
		MovieClipOverlayCameraBehaviour.overlayCameraName = "_CameraGUI";
		MovieClipOverlayCameraBehaviour.instance.stageScale = new Vector2(scale, scale);
		
		_pages = new List<PageGUI>();
		_pagesDict = new Dictionary<string, PageGUI>();
		Messenger.instance.Listen("level", this);
		Messenger.instance.Listen("ui", this);
		Messenger.instance.Listen("hunt", this);
		
		_positionsCamera = new Dictionary<string, Vector2>();
		// Registers the origin target so the initial "Zero" state has a camera position.
		AddScreen("Zero", new Vector2(0, 0));
	}
	
	public override void InFocusMenu() {
		for (int i = 0; i < _pages.Count; i++) _pages[i].InFocusMenu(_state);
	}
	
	public override void _ChangeMenu(MessageChangeMenu msg) {
		for (int i = 0; i < _pages.Count; i++) _pages[i].ChangeMenu(msg.state);
	}
	
	
	#region PREV GUI MANAGER
	private void _LoadingActivate() {
		// Creates the loading page only once; repeated activation just keeps the block on.
		if (_loadingPage == null) {
			_loadingPage = _ActivatePage(initLoadingPage);
			_loadingPage.isMoviable = false;
		}
		isBlock = true;
	}
	
	private void _LoadingDeactivate() {
		_DeactivatePage(_loadingPage);
		_loadingPage=null;
		isBlock = false;
	}
	
	/// <summary>
	/// The tick baseline is set here so the first Update's delta covers only the time since Start.
	/// </summary>
	protected override void Start() {
		_deltaTimeTemp = System.Environment.TickCount;
		StartActivePage();
	}
	
	protected override void StartActivePage() {
		if (initPage != null) {
			for (int i = 0; i < initPage.Count; i++) {
				var page = _ActivatePage(initPage[i]);
				// Offset by the current position because pages only receive relative shifts
				// afterwards.
				page.position += _position;
			}
		}
	}
	
	protected override void Update() {
		base.Update();
		// E.g. ticks 1000 then 1016 give 0.016 seconds.
		_deltaTime = (System.Environment.TickCount - _deltaTimeTemp) / 1000f;
		_deltaTimeTemp = System.Environment.TickCount;
		for (int i = 0; i < _pages.Count; i++) _pages[i].Extern_Update();
		
		// Eases with smoothTime speedChangePage; SetPositionCameraImmediatly passes 0 instead.
		_SetPositionCamera(speedChangePage);
	}
	
	/// <summary>
	/// State can set by parent for default (zero) position camera
	/// </summary>
	public override void SetStateImmediatly(string state) {
		// Goes through GUIManager2's instance, then snaps the camera to that state's target.
		GUIManager2.GetGUI().state = state;
		SetPositionCameraImmediatly();
	}
	public override void SetPositionCameraImmediatly() {
		_SetPositionCamera(0);
	}
	
	Vector2 positionTemp;
	float velocityX;
	float velocityY;
	
	private void _SetPositionCamera(float factor) {
		var v = new Vector2();
		// States without a registered screen leave the camera where it is.
		if (_positionsCamera.TryGetValue(_state, out v)) {
			
			positionTemp.x = Mathf.SmoothDamp(
				positionTemp.x,
				v.x,
				ref velocityX, factor, Mathf.Infinity, _deltaTime);
			
			positionTemp.y = Mathf.SmoothDamp(
				positionTemp.y,
				v.y,
				ref velocityY, factor, Mathf.Infinity, _deltaTime);
			
			// Within 2 units the axis snaps to the target, so the equality test below can succeed
			// instead of waiting on an endless ease.
			if (Mathf.Abs(positionTemp.x - v.x)<=2) positionTemp.x = v.x;
			if (Mathf.Abs(positionTemp.y - v.y)<=2) positionTemp.y = v.y;
			
			position = positionTemp;
			
			// Fires InFocusMenu only after arrival; e.g. switching to "Map" calls it on the first
			// frame position equals the Map target, then not again until the state changes.
			if (_stateTemp!=_state && position == v) {
				_stateTemp = _state;
				InFocusMenu();
			}
		}
	}
	
	AudioClip _clipVoice;
	
	public override PageGUI ActivatePage(string name) {
		var p = _ActivatePage(name);
		p.position += _position;
		
		return p;
	}
	public override void DeactivatePage(PageGUI pg) {
		_DeactivatePage(pg);
	}
	private PageGUI _ActivatePage(string name) {
		return _ActivatePage(System.Type.GetType(name));
	}
	private PageGUI _ActivatePage(System.Type type) {
		// Passes one null argument, so the page type needs a constructor taking one parameter.
		var page = System.Activator.CreateInstance(type, new object[1]) as PageGUI;
		// Keyed by the type's short name; Dictionary.Add throws if a page of that type is already
		// active.
		_pagesDict.Add(type.Name, page);
		_pages.Add(page);
		
		return page;
	}
	private void _DeactivatePage(PageGUI pg) {
		for (int i = 0; i < _pages.Count; i++) {
			if (_pages[i] == pg) {
				// The page is disposed before it leaves both collections; pages not in the list
				// are ignored.
				_pages[i].Dispose();
				_pagesDict.Remove(pg.name);
				_pages.RemoveAt(i);
				break;
			}
		}
	}
	
	public override bool IsLoaded() {
		bool b = !Application.isLoadingLevel;
		return b;
	}
	public override bool IsLateLoaded() {
		// True only when no loading page is up and Unity is not loading a level.
		var b = _loadingPage == null;
		if (b) {
			b = IsLoaded();
		}
		
		return b;
	}
	
	public override void DoSoundVoice(string name) {
		DoSoundVoice(ManagersRunner.GetSound().GetAudio(name, true));
	}
	protected override void DoSoundVoice(AudioClip clip) {
		ManagersRunner.GetSound().DoAudio(SoundType.Voice, clip);
	}
	
	Transform _transformVoice;// кэш, если не null - там играет голос
	/// <summary>
	/// Always stops the voice playing now and starts the clip again, even if it is the same one.
	/// </summary>
	public override void PlaySoundVoiceReplay(string name) {
			if (_transformVoice != null) ManagersRunner.GetSound().StopAudio(_transformVoice);
			_transformVoice = ManagersRunner.GetSound().PlayAudio(SoundType.Voice, ManagersRunner.GetSound().GetAudio(name, true));
		}
	public override void PlaySoundVoice(string name) {
		var clip = ManagersRunner.GetSound().GetAudio(name, true);
		// A repeat request for the clip last started here is ignored while nothing else has been
		// played through this method.
		if(_clipVoice!=clip) {
			if (_transformVoice != null) ManagersRunner.GetSound().StopAudio(_transformVoice);
			_transformVoice = ManagersRunner.GetSound().PlayAudio(SoundType.Voice, clip);
			_clipVoice = clip;
		}
	}
	public override void StopVoice() {
		if (_transformVoice != null) ManagersRunner.GetSound().StopAudio(_transformVoice);
		_transformVoice = null;
		
	}
	
	
	
	Transform _transformSound;
	/// <summary>
	/// Sfx played this way replace the previous one; the additive variants below keep earlier
	/// sounds running.
	/// </summary>
	protected override void PlaySoundSfx(AudioClip clip) {
		if (_transformSound != null) ManagersRunner.GetSound().StopAudio(_transformSound);
		_transformSound = ManagersRunner.GetSound().PlayAudio(SoundType.Sfx, clip);
	}
	public override void PlaySoundSfx(string name) {
		PlaySoundSfx(ManagersRunner.GetSound().GetAudio(name, false));
	}
	protected override void PlaySoundSfxAdditive(AudioClip clip) {
		ManagersRunner.GetSound().PlayAudio(SoundType.Sfx, clip);
	}
	public override void PlaySoundSfxAdditive(string name) {
		PlaySoundSfxAdditive(ManagersRunner.GetSound().GetAudio(name, false));
	}
	#endregion
	
	private void _RefreshPosition(Vector3 p) {
		// Coordinates are rounded first; e.g. moving from (0,0) to (-10.4, 3.6) stores (-10, 4)
		// and shifts every page by (-10, 4).
		p = new Vector2(Mathf.Round(p.x), Mathf.Round(p.y));
		_positionLast = _position;
		_position = p;
		
		var delta = (Vector2)(p - (Vector3)_positionLast);
		for (int i = 0; i < _pages.Count; i++) _pages[i].position = _pages[i].position + delta; // addition
	}
	
	/// <summary>
	/// Stores the negated offset, e.g. (1024, 0) becomes target (-1024, 0); a state already
	/// registered makes Dictionary.Add throw.
	/// </summary>
	public override void AddScreen(string state, Vector2 v) {
		// x,y - вектор смещения к дефолтной оригинальной позиции камеры (0,0)
		_positionsCamera.Add(state, new Vector2(-v.x, -v.y));
	}
	public override void RemoveScreen(string state) {
		_positionsCamera.Remove(state);
	}
	public override void BlockAllExcept(PageGUI exceptPage) {
		// Only page flags change here; the manager's own isBlock value stays as it was.
		for (int i = 0; i < _pages.Count; i++) if (exceptPage != _pages[i]) _pages[i].isBlock = true;
	}
	public override void UnblockAll() {
		for (int i = 0; i < _pages.Count; i++) _pages[i].isBlock = false;
	}
	public override bool isBlock {
		get {return _isBlock;}
		set {
			// Pushes the flag to pages only on an actual change, so setting the same value twice
			// leaves individually unblocked pages alone.
			if (_isBlock != value) {
				_isBlock = value;
				for (int i = 0; i < _pages.Count; i++) _pages[i].isBlock = _isBlock;
			}
		}
	}
	
	public override Vector2 position {
		get {return _position;}
		set {
			_RefreshPosition(value);
		}
	}
	
	public override PageGUI GetPage(string name) {
		return !IsPage(name) ? null : _pagesDict[name];
	}
	public override bool IsPage(string name) {
		return _pagesDict.ContainsKey(name);
	}
	
	public override string befoState {
		get {return _befoState;}
	}
	
	public override string state {
		get {return _state;}
		set {
			// Assigning the same state does nothing; otherwise MessageChangeMenu is constructed
			// with the new state.
			if (_state != value) {
				_befoState = _state;
				_state = value;
				_RefreshState();
				new MessageChangeMenu(_state);
			}
		}
	}
	protected override void _RefreshState() {
	}
	
	
	public static float GetDeltaTime() {return _deltaTime;}
	
	public static BaseGUIManagerRunner GetGUI() {return _inst;}
	
}
