/*
 * Acts as the app-wide coordinator for a mobile game, handling startup, scene loading, pause and
 * explore states, settings persistence, level progress, ads, analytics and purchases. Awake builds
 * helper objects and reads saved control and language settings. Start applies version and
 * remote-config data and enters the first game state. Update then runs one-time service
 * initialisation, screen rotation, the back button and the end of a loading screen. Scene loads go
 * through _LoadScene, which records the before and target scenes in static fields so later code
 * can compare them. Most level queries pass through to the static LevelsInfo built in Awake.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Text;
using ICallable = System.Action; // the save-param listeners are C# methods (SettingControlScreen.OnSaveParam)
using Terms = ru.zenmenix.AdPlugin.Terms;

[System.Serializable]
[AddComponentMenu("Example Studio/Managers/App Manager")]
public class AppManager : MonoBehaviour
{
    /// <summary>
    /// Callbacks run by SaveParamEventHandler so that each settings screen can write out its
    /// values. AddSaveParamListener keeps the list free of duplicates.
    /// </summary>
    private List<ICallable> saveParamListeners = new List<ICallable>();
    /// <summary>
    /// Walks the list backwards and returns on the first Equals match, so a delegate already
    /// registered is not added twice. Two delegates compare equal when they have the same target
    /// and method.
    /// </summary>
    public virtual void AddSaveParamListener(ICallable func)
    {
    	for ( int i = saveParamListeners.Count - 1 ; i >= 0 ; i-- )
    	if ( saveParamListeners[i].Equals(func) ) return;
    	saveParamListeners.Add(func);
    }
    
    /// <summary>
    /// Calls every listener in the order it was added. It runs when the app is paused or resumed,
    /// and when Back is pressed on SettingControlScreen before the screen changes.
    /// </summary>
    public virtual void SaveParamEventHandler()
    {
    	foreach ( ICallable listener in saveParamListeners )
    	{
    		listener();
    	}
    }
    
    /// <summary>
    /// Static fields in this class keep their values across scene loads within one process, unlike
    /// the instance fields of each AppManager.
    /// </summary>
    [System.NonSerialized]
    public static GamingNetwork gamingNetwork = GamingNetwork.GAME_CENTER_2;
    
    [System.NonSerialized]
    public static GamingIAP typeIAP = GamingIAP.None;
    
    /// <summary>
    /// Chooses the state StartGame enters: true enters explore (time frozen) and false enters play.
    /// _LoadScene sets it back to true before every load.
    /// </summary>
    [System.NonSerialized]
    public static bool isPathExploreMode = true;
    
    [System.NonSerialized]
    public static bool winterEnable = false;
    
    /// <summary>
    /// Name of the scene that was active when the latest _LoadScene call began.
    /// IsSameLevelWasLoaded compares it with _targetLoadScene.
    /// </summary>
    [System.NonSerialized]
    private static string _beforeLoadScene = string.Empty;
    
    [System.NonSerialized]
    private static string _targetLoadScene = string.Empty;
    
    public bool isAlwaysRotateScreen;
    
    public string appleId;
    
    public AppManager.FlurryIOS flurryIOS;
    
    public AppManager.FlurryAndroid flurryAndroid;
    
    public AppManager.FuseBoxxKey fuseBoxxKey;
    
    public SwipeRecognizer customSwipeGesture;
    
    public TapRecognizer customTapGesture;
    
    public TapRecognizer customDoubleTapGesture;
    
    public DragRecognizer customDragGesture;
    
    public bool showQuickUnlockUI = true;
    
    public bool showRemoveAdsUI = true;
    
    public bool showIntersitialAtStartup;
    
    public bool showIntersitialAfterResults = true;
    
    /// <summary>
    /// Minimum number of seconds between interstitials shown by TryShowInterstitial.
    /// HandleFuseParams overrides it from prefs, clamped to 10..3600.
    /// </summary>
    public float interstitialTimeInterval = 120f;
    
    /// <summary>
    /// Seconds since startup, truncated to int, taken when this class is first initialised. Only
    /// OnFuseAdWillClose resets it, so the flood-control interval is counted from the last ad
    /// close.
    /// </summary>
    [System.NonSerialized]
    private static int tryShowInterstitialTimer = (int)Time.realtimeSinceStartup;
    
    /// <summary>
    /// Name of the current language. Awake fills it from the Language pref, or from the system
    /// language, and SetLanguage replaces it with whatever Localization accepted.
    /// </summary>
    public string _language;
    
    [System.NonSerialized]
    public static LevelsInfo levelsInfo;
    
    [System.NonSerialized]
    public static bool isTheLastLeveLComplete = false;
    
    [System.NonSerialized]
    public static bool isGameHipstarized = false;
    
    [System.NonSerialized]
    public static bool _isLocalizationLoaded = false;
    
    /// <summary>
    /// These static once-only flags let each service start at most once per process, even though
    /// every scene creates a new AppManager.
    /// </summary>
    [System.NonSerialized]
    private static bool isQualityLevelDetected;
    
    [System.NonSerialized]
    private static bool isAnalyticsActivated;
    
    [System.NonSerialized]
    private static bool isReviewAppDialogShowned;
    
    [System.NonSerialized]
    private static bool isAdvertsActivated;
    
    [System.NonSerialized]
    private static bool isTermsActivated;
    
    [System.NonSerialized]
    private static bool isGameCenterActivated;
    
    /// <summary>
    /// An instance field, unlike the static flags above it, so the menu music is started again for
    /// each AppManager created in the main menu.
    /// </summary>
    private bool isMainThemeStarted;
    
    [System.NonSerialized]
    private static Control control;
    
    /// <summary>
    /// Only the y component is read or written, and it holds the calibrated tilt angle in degrees.
    /// </summary>
    private Vector2 baseGameAngle = default(Vector2);
    
    private float baseAccSensitivity;
    
    private float baseJoySensitivity;
    
    private float baseMtpSensitivity;
    
    private bool fixedJoy;
    
    [System.NonSerialized]
    private static uint _beforeLoadLocationNum;
    
    [System.NonSerialized]
    private static uint _beforeLoadLevelNum;
    
    [System.NonSerialized]
    private static uint _targetLoadLocationNum;
    
    [System.NonSerialized]
    private static uint _targetLoadLevelNum;
    
    /// <summary>
    /// Starts as true, so Update calls _LoadEnd once the GUI reports IsLateLoaded. LoadLevel and
    /// RestartScene set it again so the next scene goes through the same path.
    /// </summary>
    private bool _statusIsShowLoadingScreen = true;
    
    private bool _isExplore;
    
    private AudioSource audioSource;
    
    [System.NonSerialized]
    private static Dictionary<string, string> appFuseParams;
    
    /// <summary>
    /// The first-start check must come before the FirstStart key is written; if the order were
    /// reversed, _isFirstStart would always be false. The gesture lookups by path rely on the
    /// CustomGestures object created on the line just before them.
    /// </summary>
    public virtual void Awake()
    {
    	_isFirstStart = !PlayerPrefs.HasKey("FirstStart");
    	PlayerPrefs.SetInt("FirstStart", 1);
    	if ( !isMainMenu ) Helpers.InstantiateFromResources("_Assistant");
    	Helpers.InstantiateFromResources("CustomGestures");
    	customSwipeGesture = GameObject.Find("CustomGestures/Swipe").GetComponent<SwipeRecognizer>();
    	customTapGesture = GameObject.Find("CustomGestures/Tap").GetComponent<TapRecognizer>();
    	customDoubleTapGesture = GameObject.Find("CustomGestures/DoubleTap").GetComponent<TapRecognizer>();
    	customDragGesture = GameObject.Find("CustomGestures/Drag").GetComponent<DragRecognizer>();
    	Transform wrappersParent = Helpers.CreateGameObject("PluginWrappers").transform;
    	Helpers.CreateGameObject("TermsPlugin", typeof(TermsPlugin));
    	Helpers.CreateGameObject("AdsPlugin", typeof(AdsPlugin));
    	Helpers.CreateGameObject("StorePlugin", typeof(StorePlugin)).transform.parent = wrappersParent;
    	Helpers.CreateGameObject("EtceteraPlugin", typeof(EtceteraPlugin)).transform.parent = wrappersParent;
    	Helpers.CreateGameObject("SharePlugin", typeof(SharePlugin)).transform.parent = wrappersParent;
    	// Reads the control settings from PlayerPrefs, with built-in defaults for a first run: a
    	// 45 degree angle, sensitivities of 1 / 0.8 / 1, touchscreen control, and a fixed
    	// joystick.
    	Control defaultControl = default(Control);
    	levelsInfo = new LevelsInfo("Locations", gamingNetwork);
    	baseGameAngle.y = PlayerPrefs.GetFloat("Control/baseGameAngleY", 45f);
    	baseAccSensitivity = PlayerPrefs.GetFloat("Control/baseAccSensitivity", 1f);
    	baseJoySensitivity = PlayerPrefs.GetFloat("Control/baseJoySensitivity", 0.8f);
    	baseMtpSensitivity = PlayerPrefs.GetFloat("Control/baseMtpSensitivity", 1f);
    	defaultControl = (Control)PlayerPrefs.GetInt("Control/typeControl", (int)Control.Touchscreen);
    	fixedJoy = PlayerPrefs.GetInt("Control/fixedJoy", 1) == 1;
    	// Localization data loads only once per process, because the static flag survives scene
    	// reloads.
    	if ( !_isLocalizationLoaded )
    	{
    		Localization.LoadAll("Localization");
    		_isLocalizationLoaded = true;
    	}
    	_language = PlayerPrefs.GetString("Language", null);
    	if ( string.IsNullOrEmpty(_language) ) _language = Application.systemLanguage.ToString();
    	if ( Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android ) control = defaultControl; else control = defaultControl;
    	Application.targetFrameRate = -1;
    	global::Console.Init(true);
    	global::Console.javaBridge.AddInnerPoint("AppManager", this);
    	global::Console.javaBridge.AddInnerPoint("Console", global::Console.inst);
    	// Quality is picked once per process: Normal on HD devices and Low on the rest.
    	InitQualityLevel();
    }
    
    /// <summary>
    /// HandleApplicationUpdate runs first so that upgrade-time control resets happen before
    /// anything reads them. HandleFuseParams reads remote-config values that
    /// OnFuseSessionStartRecieved stored in an earlier session. If a scene is still loading, the
    /// game stays paused and a start-load message is sent. Otherwise StartGame picks explore or
    /// play.
    /// </summary>
    public virtual void Start()
    {
    	this.HandleApplicationUpdate();
    	global::Console.javaBridge.AddInnerPoint("AchiManager", Managers.GetAchi());
    	HandleFuseParams();
    	SetLanguage(_language);
    	Messenger.instance.Listen("ui", this);
    	Messenger.instance.Listen("level", this);
    	if ( isMainMenu ) GameObject.Find("_SoundManager").AddComponent<AudioListener>();
    	ClearLocalNotifications();
    	RandomifyReminderMessages();
    	if ( Application.isLoadingLevel )
    	{
    		PauseGame();
    		new MessageStartLoadLevel(null);
    	}
    	else StartGame();
    	if ( _isFirstStart ) RefreshVoice();
    }
    /// <summary>
    /// Mutes the voice channel unless Localization.IsActiveLanguage accepts the flagIco string of
    /// the current language. Start calls it only on the very first launch.
    /// </summary>
    private void RefreshVoice() { Managers.GetSound().SetMute(SoundType.Voice, !Localization.IsActiveLanguage(Localization.Get("flagIco"))); }
    
    /// <summary>
    /// Each subscription here has a matching removal in OnDisable, so a disabled or destroyed
    /// manager does not receive plugin events.
    /// </summary>
    public virtual void OnEnable()
    {
    	TermsPlugin.AgeVerificationEvent += this.OnAgeVerificationEvent;
    	EtceteraAndroidManager.alertButtonClickedEvent += this.AlertButtonClickedEvent;
    	FuseAPI.SessionStartReceived += this.OnFuseSessionStartRecieved;
    	FuseAPI.AdWillClose += this.OnFuseAdWillClose;
    }
    
    public virtual void OnDisable()
    {
    	TermsPlugin.AgeVerificationEvent -= this.OnAgeVerificationEvent;
    	EtceteraAndroidManager.alertButtonClickedEvent -= this.AlertButtonClickedEvent;
    	FuseAPI.SessionStartReceived -= this.OnFuseSessionStartRecieved;
    	FuseAPI.AdWillClose -= this.OnFuseAdWillClose;
    }
    
    /// <summary>
    /// Runs every frame. In the main menu, the splash flag is raised once the loading screen has
    /// finished. After that, each Init* call does work at most once, because it is guarded by its
    /// flag.
    /// </summary>
    public virtual void Update()
    {
    	if ( !GUIManager2.isSplashesLoaded && !_statusIsShowLoadingScreen && isMainMenu ) GUIManager2.isSplashesLoaded = true;
    	if ( GUIManager2.isSplashesLoaded )
    	{
    		InitReviewAppDialog();
    		InitGC();
    		InitMainTheme();
    		InitTerms();
    	}
    	ResetLocalNotifications();
    	// Landscape auto-rotation stays on when isAlwaysRotateScreen is set, in the main menu, or
    	// while a GameScreen page exists and its pickup button is not pressed. In every other
    	// case, rotation is locked.
    	if ( isAlwaysRotateScreen || (isMainMenu || (bool)Managers.instance && Managers.GetGUI().GetPage("GameScreen") != null && !(Managers.GetGUI().GetPage("GameScreen") as GameScreen).isPickupBtnPressed) ) RotateScreen(true); else RotateScreen(false);
    	HandleBackButton();
    	// Clearing the flag before calling _LoadEnd makes sure the end-of-load step runs only once
    	// per load.
    	if ( _statusIsShowLoadingScreen && GUIManager2.GetGUI().IsLateLoaded() )
    	{
    		_statusIsShowLoadingScreen = false;
    		_LoadEnd();
    	}
    }
    /// <summary>
    /// Handles Escape, which is the Android Back key. In a level, while an ad is shown, the key is
    /// ignored. Otherwise settings screens step back one level, and explore switches to play unless
    /// path explore mode is on. When paused, the key advances from WinScreen, restarts from
    /// FailScreen, or closes tutorial tips. During play it switches to explore. In the main menu it
    /// asks to quit from MainScreen, goes from LevelScreen to LocationScreen, from
    /// SettingControlScreen to SettingScreen, and from anything else to MainScreen.
    /// </summary>
    public virtual void HandleBackButton()
    {
    	if ( Input.GetKeyUp(KeyCode.Escape) )
    	{
    		// Listeners are called while the state is still SettingControlScreen, before any of
    		// the branches below change it.
    		if ( Managers.GetGUI().state == "SettingControlScreen" ) SaveParamEventHandler();
    		if ( !isMainMenu )
    		{
    			if ( AdsPlugin.isAdActive ) D.Log("<color=green>[AppManager]</color> Skip back button while interstitial is active"); else
    			if ( Managers.GetGUI().state == "SettingControlScreen" ) Managers.GetGUI().state = "SettingScreen"; else
    			if ( Managers.GetGUI().state == "SettingScreen" ) Managers.GetGUI().state = "GameScreen"; else
    			if ( isExplore )
    			{
    				if ( !isPathExploreMode ) PlayGame();
    			}
    			else if ( isPause )
    			{
    				PageGUI winPage = Managers.GetGUI().GetPage("WinScreen");
    				PageGUI failPage = Managers.GetGUI().GetPage("FailScreen");
    				if ( winPage != null ) (winPage as WinScreen).NextLevel(); else if ( failPage != null ) (failPage as FailScreen).RestartScene(); else if ( Managers.GetGUI().state == "GameScreen" && (Managers.GetGUI().GetPage("GameScreen") as GameScreen).IsTutorial() ) (Managers.GetGUI().GetPage("GameScreen") as GameScreen).CloseTips();
    			}
    			else if ( isPlay ) ExploreGame();
    		}
    		else if ( isMainMenu ) if ( Managers.GetGUI().state == "MainScreen" ) EtceteraPlugin.ShowAlert(string.Empty, Localization.Get("wantToQuit"), Localization.Get("yes"), Localization.Get("no")); else if ( Managers.GetGUI().state == "LevelScreen" ) Managers.GetGUI().state = "LocationScreen"; else if ( Managers.GetGUI().state == "SettingControlScreen" ) Managers.GetGUI().state = "SettingScreen"; else Managers.GetGUI().state = "MainScreen";
    	}
    }
    /// <summary>
    /// Applies remote-config values saved under "Fuse/" keys. Each boolean changes only when its
    /// key exists and is exactly 1 for true. Example: a stored floodcontrol of 5 becomes a
    /// 10-second interval, and a missing key keeps the current value, clamped to the range.
    /// </summary>
    private void HandleFuseParams()
    {
    	D.Log("[AppManager] Handle FUSE params");
    	if ( PlayerPrefs.HasKey("Fuse/interstitial_at_startup") ) showIntersitialAtStartup = PlayerPrefs.GetInt("Fuse/interstitial_at_startup") == 1 ? true : false;
    	if ( PlayerPrefs.HasKey("Fuse/interstitial_after_results") ) showIntersitialAfterResults = PlayerPrefs.GetInt("Fuse/interstitial_after_results") == 1 ? true : false;
    	interstitialTimeInterval = Mathf.Clamp(PlayerPrefs.GetInt("Fuse/interstitial_floodcontrol", (int)interstitialTimeInterval), 10, 3600);
    	if ( PlayerPrefs.HasKey("Fuse/iap_" + "quick_unlock") ) showQuickUnlockUI = PlayerPrefs.GetInt("Fuse/iap_" + "quick_unlock") == 1 ? true : false;
    	if ( PlayerPrefs.HasKey("Fuse/iap_" + "remove_ads") ) showRemoveAdsUI = PlayerPrefs.GetInt("Fuse/iap_" + "remove_ads") == 1 ? true : false;
    }
    /// <summary>
    /// Compares the bundle version with the one stored last time. Example: stored "1.5" and current
    /// "2.0" stores previous = "1.5" and logs "1.5 -&gt; 2.0". On a fresh install the stored value
    /// defaults to the current one, so only the keys are written.
    /// </summary>
    private void HandleApplicationUpdate()
    {
    	string currentAppVersion = PluginTools.GetBundleVersion();
    	string previousAppVersion = PlayerPrefs.GetString("Update/currentVersion", currentAppVersion);
    	// A "2.0" build with no version keys but with an existing total score counts as an upgrade
    	// from "1.0". The control angle and sensitivities are reset to their defaults.
    	if ( currentAppVersion == "2.0" && !PlayerPrefs.HasKey("Update/previousVersion") && !PlayerPrefs.HasKey("Update/currentVersion") && PlayerPrefs.HasKey("Locations" + "/Game/totalScore") )
    	{
    		SetBaseGameAngle(45f);
    		SetBaseAccSensitivity(1f);
    		SetBaseJoySensitivity(0.8f);
    		previousAppVersion = "1.0";
    	}
    	if ( currentAppVersion != previousAppVersion )
    	{
    		PlayerPrefs.SetString("Update/previousVersion", previousAppVersion);
    		PlayerPrefs.SetString("Update/currentVersion", currentAppVersion);
    		Dictionary<string, string> eventParams = new Dictionary<string, string>();
    		eventParams.Add("version", string.Format("{0} -> {1}", previousAppVersion, currentAppVersion));
    		FlurryPlugin.LogEventWithParameters("upgradePerformed", eventParams, false);
    	}
    	else if ( currentAppVersion == previousAppVersion && !PlayerPrefs.HasKey("Update/currentVersion") && !PlayerPrefs.HasKey("Update/previousVersion") )
    	{
    		PlayerPrefs.SetString("Update/previousVersion", previousAppVersion);
    		PlayerPrefs.SetString("Update/currentVersion", currentAppVersion);
    	}
    }
    /// <summary>
    /// Sets AutoRotation every time, then allows or forbids the two landscape directions. Portrait
    /// orientations stay off in both cases, so with isEnabled false the screen keeps its current
    /// orientation.
    /// </summary>
    public static void RotateScreen(bool isEnabled)
    {
    	Screen.orientation = ScreenOrientation.AutoRotation;
    	if ( isEnabled )
    	{
    		Screen.autorotateToLandscapeLeft = true;
    		Screen.autorotateToLandscapeRight = true;
    		Screen.autorotateToPortrait = false;
    		Screen.autorotateToPortraitUpsideDown = false;
    	}
    	else
    	{
    		Screen.autorotateToLandscapeLeft = false;
    		Screen.autorotateToLandscapeRight = false;
    		Screen.autorotateToPortrait = false;
    		Screen.autorotateToPortraitUpsideDown = false;
    	}
    }
    /// <summary>
    /// Runs only in the main menu. It returns early until levels 1 through 10 of location 1 are all
    /// complete. The flag stays false until then, so the check repeats every frame.
    /// </summary>
    protected virtual void InitReviewAppDialog()
    {
    	if ( !isMainMenu ) return;
    	if ( !isReviewAppDialogShowned )
    	{
    		for ( int i = 1 ; i <= 10 ; i++ ) if ( !IsCompleteLevel(1, ((uint)i)) ) return;
    		EtceteraPlugin.AskForReview(1, 24, Localization.Get("doYouLikeGame"), Localization.Get("pleaseReview"), appleId);
    		D.Log("[AppManager] 'review app dialog' function called.");
    		isReviewAppDialogShowned = true;
    	}
    }
    /// <summary>
    /// Coroutine that is started only from OnAgeVerificationEvent. It runs in the main menu on
    /// Google or test builds when ads are not removed. It waits two seconds after starting the ad
    /// session before trying the first ad. The activated flag is set only after that wait.
    /// </summary>
    protected virtual System.Collections.IEnumerator InitAds()
    {
        if ( !isMainMenu ) yield break;
        if ( !PluginTools.isGoogleApp && !PluginTools.isTestApp )
    	{
    		D.Log("[AppManager] skip ads service initialization, reason: not Google Play build");
    	}
    	else
    	{
        if ( !isAdvertsActivated && !isAdsRemoved )
        {
       	 	AdsPlugin.StartSession(fuseBoxxKey.GetKey());
            yield return StartCoroutine(Helpers.PauseForSeconds(2));
    		if ( !AdsPlugin.isAdActive ) AdsPlugin.ShowAd();
            isAdvertsActivated = true;
        }
    	}
    }
    protected virtual void InitTerms()
    {
    	if ( !isMainMenu ) return;
    	if ( !isTermsActivated )
    	{
    		// Starts the terms session at the KIDS compliance level. The age result is expected
    		// through OnAgeVerificationEvent.
    		TermsPlugin.StartSession(true, Terms.ComplianceLevel.KIDS);
    		isTermsActivated = true;
    	}
    }
    protected virtual void InitGC()
    {
    	if ( !isMainMenu ) return;
    	if ( !isGameCenterActivated )
    	{
    		GameCenterPlugin.Init();
    		isGameCenterActivated = true;
    	}
    }
    protected virtual void InitQualityLevel()
    {
    	if ( !isQualityLevelDetected )
    	{
    		if ( Helpers.IsHD() ) Helpers.SetQuality("Normal"); else Helpers.SetQuality("Low");
    		isQualityLevelDetected = true;
    	}
    }
    /// <summary>
    /// Runs only for Google or Amazon builds that are not Amazon Kids, and only once per process.
    /// It starts the analytics session with the Android key and logs a "channel" event. That event
    /// names the store type and the bundle identifier.
    /// </summary>
    protected virtual void InitAnalytics()
    {
    	if ( !PluginTools.isGoogleApp && !PluginTools.isAmazonApp ) D.Log("[AppManager] skip analytics service initialization"); else
    	if ( PluginTools.isAmazonKidsApp != true )
    	{
    		if ( !isAnalyticsActivated )
    		{
    			FlurryPlugin.SetCaptureUncaughtExceptions(true);
    			FlurryPlugin.StartSession(flurryAndroid.GetKey());
    			string channelType = null;
    			if ( PluginTools.isGoogleApp ) channelType = "Google Play"; else
    			if ( PluginTools.isAmazonApp ) channelType = "Amazon"; else
    			if ( PluginTools.isTouchTunesApp ) channelType = "Touch Tunes"; else channelType = "Other";
    			Dictionary<string, string> eventParams = new Dictionary<string, string>();
    			eventParams.Add("type", channelType);
    			eventParams.Add("package", PluginTools.GetBundleIdentifier());
    			FlurryPlugin.LogEventWithParameters("channel", eventParams, false);
    			isAnalyticsActivated = true;
    		}
    	}
    }
    /// <summary>
    /// Plays the menu music on loop once per instance, and only in the main menu.
    /// </summary>
    protected virtual void InitMainTheme()
    {
    	if ( !isMainMenu ) return;
    	if ( !isMainThemeStarted )
    	{
    		Managers.GetSound().PlayAudio(SoundType.Music, GUIManager2.GetGUI().sounds.menuMusic, true);
    		isMainThemeStarted = true;
    	}
    }
    private void SheduleLocalNotification(string message, System.DateTime delay)
    {
    }
    private void ResetLocalNotifications()
    {
    }
    private void ClearLocalNotifications()
    {
    }
    /// <summary>
    /// Picks a different reminder message for each of the three delays: 26 hours, 72 hours and 7
    /// days. Each call removes the message it used, so with three messages each one is used exactly
    /// once.
    /// </summary>
    private void RandomifyReminderMessages()
    {
    	List<string> messages = new List<string>();
    	messages.Add(Localization.Get("localReminder0"));
    	messages.Add(Localization.Get("localReminder1"));
    	messages.Add(Localization.Get("localReminder2"));
    	RandomifyReminderMessages(messages, System.DateTime.Now.AddHours(26));
    	RandomifyReminderMessages(messages, System.DateTime.Now.AddHours(72));
    	RandomifyReminderMessages(messages, System.DateTime.Now.AddDays(7));
    }
    /// <summary>
    /// Does nothing when the list is empty. Random.Range with int bounds excludes the upper bound,
    /// so the index always stays within the list.
    /// </summary>
    private void RandomifyReminderMessages(List<string> list, System.DateTime delay)
    {
    	if ( list.Count == 0 ) return;
    	int randomIndex = UnityEngine.Random.Range(0, list.Count);
    	SheduleLocalNotification(list[randomIndex], delay);
    	list.RemoveAt(randomIndex);
    }
    /// <summary>
    /// Called from Update once the loading screen is done. It enters the starting state first and
    /// then broadcasts that the load is complete.
    /// </summary>
    public virtual void _LoadEnd()
    {
    	StartGame();
    	new MessageOnCompleteLoadLevel();
    }
    public virtual void StartGame()
    {
    	if ( isPathExploreMode ) ExploreGame(); else PlayGame();
    }
    /// <summary>
    /// Updates the static control type shared by every instance and saves it to PlayerPrefs.
    /// </summary>
    public virtual void SetControl(Control control)
    {
    	AppManager.control = control;
    	PlayerPrefs.SetInt("Control/typeControl", (int)control);
    }
    public virtual Control GetControl() { return control; }
    
    /// <summary>
    /// Any type not listed, such as Keyboard or None, gives "unknown".
    /// </summary>
    public virtual string GetControlName()
    {
    	string result = "unknown";
    	switch ( GetControl() )
    	{
    		case Control.Accelerometer:
    		result = "accelerometer";
    		break;
    		
    		case Control.Joystick:
    		result = "joystick";
    		break;
    		
    		case Control.Touchscreen:
    		result = "touch";
    		break;
    	}
    	return result;
    }
    /// <summary>
    /// Explore freezes time just like pause, and only _isExplore tells the two apart.
    /// </summary>
    public virtual void ExploreGame()
    {
    	Time.timeScale = 0;
    	_isExplore = true;
    }
    /// <summary>
    /// Forces a garbage collection, since pausing is a moment when the hitch will not be seen.
    /// </summary>
    public virtual void PauseGame()
    {
    	System.GC.Collect();
    	Time.timeScale = 0;
    	_isExplore = false;
    }
    public virtual void PlayGame()
    {
    	Time.timeScale = 1;
    	_isExplore = false;
    }
    public virtual bool isExplore { get { return _isExplore; } }
    
    /// <summary>
    /// The three states are exclusive and depend only on timeScale and _isExplore. Paused means
    /// time is frozen and explore is off, explore means _isExplore is set, and play is everything
    /// else. For example, timeScale 0 with _isExplore false is pause.
    /// </summary>
    public virtual bool isPause { get { return ((Time.timeScale == 0) && ((isExplore != true))); } }
    
    public virtual bool isPlay { get { return !((isPause || isExplore)); } }
    
    public virtual bool isMtpActive { get { return GetControl() == Control.Touchscreen && isPlay; } }
    
    /// <summary>
    /// True only while the scene named "menu_screen" is loaded. Most Init* methods and the quit
    /// dialog depend on it.
    /// </summary>
    public virtual bool isMainMenu { get { return Helpers.IsLevel("menu_screen"); } }
    
    public virtual bool isAdsRemoved { get { return CheckPrefKeyForBoughtItem("remove_ads", 1); } }
    
    public virtual bool IsAdvertsActivated { get { return isAdvertsActivated; } }
    
    /// <summary>
    /// Shown only on Android Google builds where ads are not removed and remote config has not
    /// hidden the button.
    /// </summary>
    public virtual bool isRemoveAdsButtonVisible { get { return !isAdsRemoved && Application.platform == RuntimePlatform.Android && PluginTools.isGoogleApp && showRemoveAdsUI; } }
    
    public virtual bool isQuickUnlockButtonVisible { get { return !IsAllUnlock() && (Application.platform == RuntimePlatform.IPhonePlayer || PluginTools.isGoogleApp) && showQuickUnlockUI; } }
    
    public virtual void UnlockAllLevels()
    {
    	if ( !IsAllUnlock() ) levelsInfo.UnlockAllLevel();
    }
    /// <summary>
    /// LevelsInfo returns 0 for location or level when no next level exists, and in that case
    /// nothing is loaded.
    /// </summary>
    public virtual void LoadNextLevel()
    {
    	uint nextLocationNum = levelsInfo.GetNextLocationNum(_targetLoadLocationNum, _targetLoadLevelNum);
    	uint nextLevelNum = levelsInfo.GetNextLevelNum(_targetLoadLocationNum, _targetLoadLevelNum);
    	if ( nextLocationNum != 0 && nextLevelNum != 0 ) LoadLevel(nextLocationNum, nextLevelNum);
    }
    /// <summary>
    /// Unlocks the level after the current target. When isUnlockNextLocation is false, this only
    /// happens if the next level is in the same location. It returns true only if that level was
    /// locked before this call.
    /// </summary>
    public virtual bool UnlockNextLevel(bool isUnlockNextLocation)
    {
    	uint nextLocationNum = levelsInfo.GetNextLocationNum(_targetLoadLocationNum, _targetLoadLevelNum);
    	uint nextLevelNum = levelsInfo.GetNextLevelNum(_targetLoadLocationNum, _targetLoadLevelNum);
    	bool result = false;
    	if ( isUnlockNextLocation || (!isUnlockNextLocation && nextLocationNum == _targetLoadLocationNum) ) if ( nextLocationNum != 0 && nextLevelNum != 0 )
    	{
    		result = levelsInfo.IsLockLevel(levelsInfo.GetNameLocationByNumber(nextLocationNum), nextLevelNum);
    		levelsInfo.SetLock(levelsInfo.GetNameLocationByNumber(nextLocationNum), nextLevelNum, false);
    	}
    	return result;
    }
    /// <summary>
    /// Sums every star and unlocks each next location whose star threshold has been reached.
    /// Example: 3 locations, 25 stars, thresholds of 20 for location 2 and 40 for location 3:
    /// location 2 opens and the method returns 2. It returns -1 when nothing was unlocked.
    /// </summary>
    public virtual int UnlockLocations()
    {
    	int starSummary = GetTotalStarSummary();
    	int locationStarsToUnlock = default(int);
    	int checkLocation = default(int);
    	int lastUnlockLocation = -1;
    	for ( int i = 1 ; i <= GetCountLocation(); i++ )
    	{
    		checkLocation = i + 1;
    		// Location i+1 is checked on each pass, so the loop stops after the last location that
    		// has a successor.
    		if ( checkLocation > GetCountLocation() ) return lastUnlockLocation;
    		locationStarsToUnlock = GetLocationStarsToUnlock(checkLocation);
    		if ( starSummary >= locationStarsToUnlock && IsLockLocation(((uint)checkLocation)) )
    		{
    			// Unlocking a location is done by unlocking its level 1.
    			levelsInfo.SetLock(GetNameLocationByNumber(((uint)checkLocation)), 1, false);
    			lastUnlockLocation = checkLocation;
    			D.Log(string.Format("[AppManager] location #{0} unlocked because gamer gained {1} of {2} needed stars.", checkLocation, starSummary, locationStarsToUnlock));
    		}
    	}
    	return lastUnlockLocation;
    }
    public virtual int GetLocationStarsToUnlock(string location) { return levelsInfo.GetLocationStarsToUnlock(location); }
    
    public virtual int GetLocationStarsToUnlock(int location) { return levelsInfo.GetLocationStarsToUnlock(location); }
    
    public virtual bool IsEndLevels(uint numLocation, uint numLevel) { return levelsInfo.IsEndLevels(numLocation, numLevel); }
    
    public virtual bool IsEndLocationLevels(uint numLocation, uint numLevel) { return levelsInfo.IsEndLocationLevels(numLocation, numLevel); }
    
    public virtual bool IsCanLoadNextLevel()
    {
    	uint nextLocationNum = levelsInfo.GetNextLocationNum(_targetLoadLocationNum, _targetLoadLevelNum);
    	uint nextLevelNum = levelsInfo.GetNextLevelNum(_targetLoadLocationNum, _targetLoadLevelNum);
    	// True only when a next level exists and is already unlocked. Unlike LoadNextLevel, it
    	// also checks the lock.
    	return ( (( nextLocationNum != 0 && nextLevelNum != 0 && !IsLockLevel(nextLocationNum, nextLevelNum) )) ? true : false );
    }
    public virtual uint GetNextLocationNum(uint numLocation, uint numLevel) { return levelsInfo.GetNextLocationNum(numLocation, numLevel); }
    
    public virtual bool IsMovie(string location, uint level) { return levelsInfo.IsMovie(location, level); }
    
    public virtual bool IsLockLevel(string location, uint level) { return levelsInfo.IsLockLevel(location, level); }
    
    public virtual bool IsLockLevel(uint locationNum, uint level) { return levelsInfo.IsLockLevel(GetNameLocationByNumber(locationNum), level); }
    
    public virtual bool IsLockLocation(string location) { return levelsInfo.IsLockLocation(location); }
    
    public virtual bool IsLockLocation(uint locationNum) { return levelsInfo.IsLockLocation(levelsInfo.GetNameLocationByNumber(locationNum)); }
    
    public virtual uint GetNumberLocationByName(string location) { return levelsInfo.GetNumberLocationByName(location); }
    
    public virtual string GetNameLocationByNumber(uint locationNum) { return levelsInfo.GetNameLocationByNumber(locationNum); }
    
    public virtual uint CountLevel(int locationNum) { return levelsInfo.CountLevel(GetNameLocationByNumber(((uint)locationNum))); }
    
    public virtual uint CountLevel(string locationName) { return levelsInfo.CountLevel(locationName); }
    
    public virtual void SetStarCount(string nameLocation, uint numLevel, uint starNum) { levelsInfo.SetStarCount(nameLocation, numLevel, starNum); }
    
    public virtual uint GetStarCount(string nameLocation, uint numLevel) { return levelsInfo.GetStarCount(nameLocation, numLevel); }
    
    public virtual uint GetStarCount(int numLocation, uint numLevel) { return levelsInfo.GetStarCount(GetNameLocationByNumber(((uint)numLocation)), numLevel); }
    
    public virtual int GetScoreBest(string nameLocation, uint numLevel) { return (int)levelsInfo.GetScoreBest(nameLocation, numLevel); }
    
    public virtual void SetScoreBest(string nameLocation, uint numLevel, int score) { levelsInfo.SetScoreBest(nameLocation, numLevel, ((uint)score)); }
    
    public virtual void CompleteLevel(string nameLocation, uint numLevel) { levelsInfo.CompleteLevel(nameLocation, numLevel); }
    
    public virtual bool IsCompleteLevel(string nameLocation, uint numLevel) { return levelsInfo.IsCompleteLevel(nameLocation, numLevel); }
    
    public virtual void CompleteLevel(int numLocation, uint numLevel) { levelsInfo.CompleteLevel(GetNameLocationByNumber(((uint)numLocation)), numLevel); }
    
    public virtual bool IsCompleteLevel(int numLocation, uint numLevel) { return levelsInfo.IsCompleteLevel(GetNameLocationByNumber(((uint)numLocation)), numLevel); }
    
    /// <summary>
    /// Level numbers are 1-based, so the loop checks levels 1..countLevel. A location with zero
    /// levels counts as complete.
    /// </summary>
    public virtual bool IsLocationComplete(uint indexLocation)
    {
    	uint countLevel = CountLevel(((int)indexLocation));
    	for ( int i = 0 ; i < countLevel ; i++ ) if ( !IsCompleteLevel(((int)indexLocation), ((uint)(i + 1))) ) return false;
    	return true;
    }
    public virtual bool IsAllComplete()
    {
    	uint countLocation = ((uint)GetCountLocation());
    	for ( uint i = 0 ; i < countLocation ; i++ ) if ( !IsLocationComplete(i + 1) ) return false;
    	return true;
    }
    public virtual bool IsUnlockAllOnLocation(uint indexLocation)
    {
    	uint countLevel = CountLevel(((int)indexLocation));
    	for ( int i = 0 ; i < countLevel ; i++ ) if ( IsLockLevel(indexLocation, ((uint)(i + 1))) ) return false;
    	return true;
    }
    /// <summary>
    /// A location counts as fully unlocked only if none of its levels 1..countLevel is locked. The
    /// same goes for the whole game, which needs every location 1..GetCountLocation.
    /// </summary>
    public virtual bool IsAllUnlock()
    {
    	uint countLocation = ((uint)GetCountLocation());
    	for ( uint i = 0 ; i < countLocation ; i++ ) if ( !IsUnlockAllOnLocation(((uint)(i + 1))) ) return false;
    	return true;
    }
    /// <summary>
    /// DeleteAll removes every pref, including purchases, language and version keys. Only the base
    /// angle and the control type are written back afterwards, taken from memory.
    /// </summary>
    public virtual void ClearAll()
    {
    	AchiManager.ResetAchi();
    	levelsInfo.ClearAll();
    	levelsInfo.SetTotalScore(0);
    	PlayerPrefs.DeleteAll();
    	PlayerPrefs.SetFloat("Control/baseGameAngleY", baseGameAngle.y);
    	PlayerPrefs.SetInt("Control/typeControl", (int)control);
    }
    public virtual LevelInfoStructTi GetTips(string nameLocation, uint numLevel, string trigger) { return levelsInfo.GetTips(nameLocation, numLevel, trigger); }
    
    public virtual uint GetNumberLevel(string nameLocation, uint numLevel) { return levelsInfo.GetNumberLevel(nameLocation, numLevel); }
    
    public virtual uint GetNumberLevel(uint numLocation, uint numLevel) { return levelsInfo.GetNumberLevel(GetNameLocationByNumber(numLocation), numLevel); }
    
    public virtual int GetCountLocation() { return (int)levelsInfo.GetCountLocation(); }
    
    /// <summary>
    /// Returns null outside game scenes. Otherwise it returns the tips for the level that was last
    /// requested for loading.
    /// </summary>
    public virtual Dictionary<string, LevelInfoStructTi> GetTipsForThisLevel() { return GUIManager2.GetGUI().typeGuiInit != TypeActGui.GAME ? null : levelsInfo.GetTips(GetNameLocationByNumber(targetLoadLocationNum), _targetLoadLevelNum); }
    
    public virtual uint GetLocationScoreBest(uint indexLocation) { return levelsInfo.GetLocationScoreBest(indexLocation); }
    
    /// <summary>
    /// Saves the new best and sends it to the location's leaderboard only when it beats the stored
    /// value.
    /// </summary>
    public virtual void SetLocationScoreBest(uint indexLocation, uint scoreBest)
    {
    	if ( scoreBest > levelsInfo.GetLocationScoreBest(indexLocation) )
    	{
    		levelsInfo.SetLocationScoreBest(indexLocation, scoreBest);
    		AchiManager.SendScore(levelsInfo.GetNameLeaderboard(indexLocation), (int)scoreBest);
    	}
    }
    public virtual uint GetLocationScoreBestSummary(uint indexLocation)
    {
    	uint scoreBestSummary = 0;
    	uint countLevel = CountLevel(GetNameLocationByNumber(indexLocation));
    	// Adds up the best score of each level 1..countLevel. Each int score is cast to uint
    	// before it is added.
    	for ( int i = 0 ; i < countLevel ; i++ ) scoreBestSummary = scoreBestSummary + (uint)GetScoreBest(GetNameLocationByNumber(indexLocation), ((uint)(i + 1)));
    	return scoreBestSummary;
    }
    public virtual int GetTotalStarSummary()
    {
    	int starSummary = 0;
    	int countLevel = default(int);
    	string nameLocation = null;
    	foreach ( KeyValuePair<string, LocationInfoStruct> location in levelsInfo.GetLocations() )
    	{
    		nameLocation = location.Key;
    		countLevel = (int)CountLevel(nameLocation);
    		for ( int j = 0 ; j < countLevel ; j++ ) starSummary += (int)GetStarCount(nameLocation, ((uint)(j + 1)));
    	}
    	return starSummary;
    }
    public virtual uint GetScoreTotalSummary()
    {
    	uint scoreTotalSummary = default(uint);
    	for ( int i = 0; i < GetCountLocation() ; i++ ) scoreTotalSummary = scoreTotalSummary + GetLocationScoreBest(((uint)(i + 1)));
    	return scoreTotalSummary;
    }
    public virtual uint GetTotalScore() { return levelsInfo.GetTotalScore(); }
    
    /// <summary>
    /// Like SetLocationScoreBest, this only raises the stored value, then submits it to the summary
    /// leaderboard.
    /// </summary>
    public virtual void SetTotalScore(uint score)
    {
    	if ( score > levelsInfo.GetTotalScore() )
    	{
    		levelsInfo.SetTotalScore(score);
    		AchiManager.SendScore(AchiManager.summaryLeaderboardId, (int)score);
    	}
    }
    public virtual void SaveLevels() { levelsInfo.SaveLevels(); }
    
    /// <summary>
    /// Scene names follow "Level_&lt;location&gt;_&lt;level&gt;". For example, location 2 and level
    /// 5 check "Level_2_5".
    /// </summary>
    public virtual bool IsCanLoadLevel(uint location, uint level) { return Application.CanStreamedLevelBeLoaded("Level_" + location + "_" + level); }
    
    public virtual bool IsCanLoadLevel(string locationName, uint level) { return Application.CanStreamedLevelBeLoaded("Level_" + GetNumberLocationByName(locationName) + "_" + level); }
    
    [CommandConsole("loadlevel", alias = "load", description = "loadlevel <location> <level>: load the scene Level_<location>_<level>")]
    public virtual void LoadLevelFromConsole(uint location, uint level) { LoadLevel(location, level); }
    
    /// <summary>
    /// Before loading, the current target is moved into the "before" fields and the new one is
    /// recorded. This lets code in the next scene see both. The loading-screen flag is set again so
    /// that _LoadEnd runs once the new GUI is ready. If the scene does not exist, only a log line
    /// is written.
    /// </summary>
    public virtual void LoadLevel(uint location, uint level)
    {
    	if ( IsCanLoadLevel(location, level) )
    	{
    		_beforeLoadLocationNum = _targetLoadLocationNum;
    		_beforeLoadLevelNum = _targetLoadLevelNum;
    		_targetLoadLocationNum = location;
    		_targetLoadLevelNum = level;
    		_statusIsShowLoadingScreen = true;
    		_LoadScene("Level_" + location + "_" + level);
    	}
    	else D.Log("Нет сцены с таким названием: Level_" + location + "_" + level);
    }
    public virtual void LoadLevel(string location, uint level) { LoadLevel(GetNumberLocationByName(location), level); }
    
    /// <summary>
    /// Tracks the previous location and level numbers but leaves the target numbers alone. Unlike
    /// LoadLevel, it does not set the loading-screen flag.
    /// </summary>
    public virtual void LoadScene(string levelName)
    {
    	_beforeLoadLocationNum = _targetLoadLocationNum;
    	_beforeLoadLevelNum = _targetLoadLevelNum;
    	_LoadScene(levelName);
    }
    private bool _isLoadStart;
    
    private bool _isFirstStart;
    
    /// <summary>
    /// Each successful load may show an interstitial and records the old and new scene names. It
    /// also puts the game back into path explore mode. After that it broadcasts the start of the
    /// load, frees unused assets, and starts the asynchronous load.
    /// </summary>
    private void _LoadScene(string levelName)
    {
    	if ( Application.CanStreamedLevelBeLoaded(levelName) )
    	{
    		TryShowInterstitial();
    		_beforeLoadScene = Application.loadedLevelName;
    		_targetLoadScene = levelName;
    		_isLoadStart = true;
    		isPathExploreMode = true;
    		new MessageStartLoadLevel(null);
    		Resources.UnloadUnusedAssets();
    		StartCoroutine(LoadIt(levelName));
    	}
    	else print("Can't load level");
    }
    public virtual Dictionary<string, List<LevelInfoStruct>> levels { get { return levelsInfo.GetLevels(); } }
    public virtual System.Collections.IEnumerator LoadIt(string levelName)
    {
        AsyncOperation async = Application.LoadLevelAsync(levelName);
    	yield return async;
    }
    public virtual void RestartScene()
    {
    	_statusIsShowLoadingScreen = true;
    	_LoadScene(Application.loadedLevelName);
    }
    /// <summary>
    /// True when the last load reloaded the scene that was already active, as RestartScene does. It
    /// is false before the first load, while the target name is empty.
    /// </summary>
    public static bool IsSameLevelWasLoaded()
    {
    	return _targetLoadScene.Length > 0 && _beforeLoadScene == _targetLoadScene;
    }
    public virtual string beforeLoadScene { get { return _beforeLoadScene; } }
    
    public virtual uint beforeLoadLocationNum { get { return _beforeLoadLocationNum; } }
    
    public virtual uint beforeLoadLevelNum { get { return _beforeLoadLevelNum; } }
    
    public virtual uint targetLoadLocationNum { get { return _targetLoadLocationNum; } }
    
    public virtual uint targetLoadLevelNum { get { return _targetLoadLevelNum; } }
    
    public virtual bool GetLocationAnimated(string nameLocation) { return levelsInfo.GetLocationAnimated(nameLocation); }
    
    public virtual bool GetLocationAnimated(uint indexLocation) { return levelsInfo.GetLocationAnimated(indexLocation); }
    
    public virtual void SetLocationAnimated(string nameLocation, bool animated) { levelsInfo.SetLocationAnimated(nameLocation, animated); }
    
    public virtual void SetLocationAnimated(uint indexLocation, bool animated) { levelsInfo.SetLocationAnimated(indexLocation, animated); }
    
    public static string GetTargetLoadScene() { return _targetLoadScene; }
    public virtual int GetFPS() { return _fps; }
    
    private int _fps;
    
    private float updateInterval = 0.5f;
    
    private int tempTime;
    
    private float deltaTime;
    
    private double accum;
    
    private uint frames;
    
    private float timeleft;
    
    /// <summary>
    /// Tilt of the device in degrees from the accelerometer. Example: lying flat face up (0, 0, -1)
    /// gives 0, and standing upright (0, -1, 0) gives 90.
    /// </summary>
    public virtual float CalculateGameAngleY() { return Mathf.Atan2(-Input.acceleration.y, -Input.acceleration.z) * Mathf.Rad2Deg; }
    
    public virtual void SetBaseGameAngle()
    {
    	baseGameAngle.y = CalculateGameAngleY();
    	PlayerPrefs.SetFloat("Control/baseGameAngleY", baseGameAngle.y);
    }
    public virtual void SetBaseGameAngle(float y)
    {
    	baseGameAngle.y = y;
    	PlayerPrefs.SetFloat("Control/baseGameAngleY", baseGameAngle.y);
    }
    public virtual Vector2 GetBaseGameAngle() { return baseGameAngle; }
    
    /// <summary>
    /// Returns the sensitivity for the current control type, and 1 for None or Keyboard.
    /// </summary>
    public virtual float GetCurrentControlSensitivity()
    {
    	float result = default(float);
    	switch ( control )
    	{
    		case Control.None:
    		case Control.Keyboard:
    		result = 1;
    		break;
    		
    		case Control.Accelerometer:
    		result = GetBaseAccSensitivity();
    		break;
    		
    		case Control.Joystick:
    		result = GetBaseJoySensitivity();
    		break;
    		
    		case Control.Touchscreen:
    		result = GetBaseMtpSensitivity();
    		break;
    	}
    	return result;
    }
    public virtual void SetFixedJoy(bool val)
    {
    	fixedJoy = val;
    	PlayerPrefs.SetInt("Control/fixedJoy", fixedJoy ? 1 : 0);
    }
    public virtual bool GetFixedJoy() { return fixedJoy; }
    
    /// <summary>
    /// Maps a slider value from 0..1 to a sensitivity of 0.5..1.5. Example: 0.5 gives 1.0, and the
    /// getter below turns 1.0 back into 0.5.
    /// </summary>
    public virtual void SetBaseAccSensitivity01(float val)
    {
    	float sensMax = 1f;
    	float sensMin = 0.5f;
    	SetBaseAccSensitivity(Mathf.Clamp01(val) * sensMax + sensMin);
    }
    public virtual float GetBaseAccSensitivity01()
    {
    	float sensMax = 1f;
    	float sensMin = 0.5f;
    	return Mathf.Clamp01((GetBaseAccSensitivity() - sensMin) * sensMax);
    }
    /// <summary>
    /// Maps 0..1 to 0.4..1.2. Example: 0.5 gives 0.8. The getter multiplies by 1.25, which is
    /// 1/0.8, so 0.8 maps back to 0.5.
    /// </summary>
    public virtual void SetBaseJoySensitivity01(float val)
    {
    	float sensMax = 0.8f;
    	float sensMin = 0.4f;
    	SetBaseJoySensitivity(Mathf.Clamp01(val) * sensMax + sensMin);
    }
    public virtual float GetBaseJoySensitivity01()
    {
    	float sensMax = 1.25f;
    	float sensMin = 0.4f;
    	return Mathf.Clamp01((GetBaseJoySensitivity() - sensMin) * sensMax);
    }
    public virtual void SetBaseAccSensitivity(float val)
    {
    	baseAccSensitivity = Mathf.Clamp(val, 0.5f, 1.5f);
    	PlayerPrefs.SetFloat("Control/baseAccSensitivity", baseAccSensitivity);
    }
    /// <summary>
    /// The getters clamp again, so values read from PlayerPrefs in Awake also stay within range.
    /// </summary>
    public virtual float GetBaseAccSensitivity() { return Mathf.Clamp(baseAccSensitivity, 0.5f, 1.5f); }
    
    public virtual void SetBaseJoySensitivity(float val)
    {
    	baseJoySensitivity = Mathf.Clamp(val, 0.4f, 1.2f);
    	PlayerPrefs.SetFloat("Control/baseJoySensitivity", baseJoySensitivity);
    }
    public virtual float GetBaseJoySensitivity() { return Mathf.Clamp(baseJoySensitivity, 0.4f, 1.2f); }
    
    public virtual void SetBaseMtpSensitivity(float val)
    {
    	baseMtpSensitivity = Mathf.Clamp(val, 0.1f, 2);
    	PlayerPrefs.SetFloat("Control/baseMtpSensitivity", baseMtpSensitivity);
    }
    public virtual float GetBaseMtpSensitivity() { return Mathf.Clamp(baseMtpSensitivity, 0.1f, 2); }
    
    public virtual string GetLanguage() { return _language; }
    /// <summary>
    /// Returns the first alias of the active language, or the full language name when there are no
    /// aliases.
    /// </summary>
    public virtual string GetLanguageShort()
    {
    	string[] alias = Localization.GetLanguageInfo().alias;
    	return ( (alias != null && alias.Length > 0) ? Localization.GetLanguageInfo().alias[0] : GetLanguage() );
    }
    /// <summary>
    /// A null or empty name falls back to "en". The value is read back from Localization before it
    /// is saved and before the audio path is taken from the new language.
    /// </summary>
    public virtual void SetLanguage(string name)
    {
    	Localization.activeLanguageName = name;
    	if ( string.IsNullOrEmpty(Localization.activeLanguageName) ) Localization.activeLanguageName = "en";
    	_language = Localization.activeLanguageName;
    	PlayerPrefs.SetString("Language", _language);
    	Managers.GetSound().pathAudio = Localization.Get("pathAudio");
    }
    /// <summary>
    /// Returns true only when the stored "IAP/&lt;item&gt;" value changes. A second purchase or
    /// restore of the same item therefore returns false.
    /// </summary>
    public static bool CheckAndSetPrefKeyForBoughtItem(string item, int itemValue)
    {
    	string prefItemKey = "IAP/" + item;
    	bool result = false;
    	if ( PlayerPrefs.GetInt(prefItemKey, 0) != itemValue )
    	{
    		PlayerPrefs.SetInt(prefItemKey, itemValue);
    		result = true;
    	}
    	D.Log("[AppManager] storing IAP item name: " + item + ", value: " + itemValue + ", result: " + result);
    	return result;
    }
    /// <summary>
    /// Reads without writing. A missing key counts as 0, so checking for 1 fails until the item has
    /// been bought.
    /// </summary>
    public static bool CheckPrefKeyForBoughtItem(string item, int itemValue)
    {
    	string prefItemKey = "IAP/" + item;
    	bool result = false;
    	if ( PlayerPrefs.GetInt(prefItemKey, 0) == itemValue ) result = true;
    	return result;
    }
    /// <summary>
    /// A repeat purchase or restore of a known item returns early, so no purchaseMade event is
    /// logged. Restores never log the unique-payer or purchase events. A first quick_unlock unlocks
    /// all levels, and a first remove_ads hides ads and ends the ad session.
    /// </summary>
    public virtual void _BuySuccessIAP(MessageBuySuccessIAP msg)
    {
    	if ( !msg.performRestore && CheckAndSetPrefKeyForBoughtItem("uniquePayingUser", 1) ) FlurryPlugin.LogEvent("uniquePayingUser", false); else D.Log("[AppManager] skip event logging of 'uniquePayingUser' because restore operation performed.");
    	string item = msg.item;
    	if ( item != null )
    	{
    		switch ( item )
    		{
    			case "quick_unlock":
    			{
    				if ( CheckAndSetPrefKeyForBoughtItem("quick_unlock", 1) ) UnlockAllLevels(); else return;
    				break;
    			}
    			
    			case "remove_ads":
    			{
    				if ( CheckAndSetPrefKeyForBoughtItem("remove_ads", 1) )
    				{
    					AdsPlugin.HideAd();
    					AdsPlugin.EndSession();
    				}
    				else return;
    				break;
    			}
    		}
    	}
    	if ( !msg.performRestore )
    	{
    		Dictionary<string, string> eventParams = new Dictionary<string, string>();
    		eventParams.Add("IAP", msg.item);
    		FlurryPlugin.LogEventWithParameters("purchaseMade", eventParams, false);
    	}
    	else D.Log("[AppManager] skip event logging of 'purchaseMade' because restore operation performed.");
    }
    /// <summary>
    /// Unity calls this both when the app is paused and when it resumes, so the settings listeners
    /// save on both. An interstitial is requested only when pausing, and only if none is already
    /// active.
    /// </summary>
    public virtual void OnApplicationPause(bool pause)
    {
    	SaveParamEventHandler();
    	if ( !AdsPlugin.isAdActive )
    	{
    		if ( pause )
    		{
    			if ( showIntersitialAtStartup ) AdsPlugin.ShowAd(AdType.INTERSTITIAL);
    		}
    	}
    }
    public virtual void OnApplicationFocus(bool focus)
    {
    }
    public virtual void OnApplicationQuit()
    {
    	D.Log("[AppManager] Quit event catched on " + Time.realtimeSinceStartup + " second since startup");
    	FlurryPlugin.EndSession();
    	AdsPlugin.EndSession();
    	TermsPlugin.EndSession();
    }
    /// <summary>
    /// Analytics and ads start only when the age criteria are met. Otherwise neither service is
    /// started.
    /// </summary>
    public virtual void OnAgeVerificationEvent(bool criteriaMet)
    {
    	if ( criteriaMet )
    	{
    		InitAnalytics();
    		StartCoroutine(InitAds());
    	}
    	else D.Log("[AppManager] skip ads service initialization and analytics, because of reason: age criteria not met according to COPPA");
    }
    /// <summary>
    /// Stores every remote-config value that parses as an int under "Fuse/&lt;key&gt;". Values that
    /// do not parse are skipped. HandleFuseParams reads these on the next Start.
    /// </summary>
    public virtual void OnFuseSessionStartRecieved()
    {
    	D.Log("[AppManager] OnFuseSessionStartRecieved");
    	appFuseParams = FuseAPI.GetGameConfig();
    	if ( appFuseParams != null && appFuseParams.Count > 0 )
    	{
    		int val = default(int);
    		foreach ( KeyValuePair<string, string> fuseParam in appFuseParams )
    		{
    			val = 0;
    			if ( int.TryParse(fuseParam.Value, out val) )
    			{
    				PlayerPrefs.SetInt("Fuse/" + fuseParam.Key, val);
    			}
    		}
    	}
    }
    /// <summary>
    /// Restarts the flood-control timer when an ad closes, so the next interstitial must wait a
    /// full interstitialTimeInterval.
    /// </summary>
    public virtual void OnFuseAdWillClose()
    {
    	D.Log("<color=green>[AppManager]</color> OnFuseAdWillClose");
    	tryShowInterstitialTimer = (int)Time.realtimeSinceStartup;
    }
    /// <summary>
    /// The quit alert is only raised in the main menu, so other alerts do nothing there. The app
    /// quits only when the pressed button's text matches the localised "yes".
    /// </summary>
    public virtual void AlertButtonClickedEvent(string buttonText)
    {
    	D.Log("[AppManager] AlertButtonClickedEvent: " + buttonText);
    	if ( !isMainMenu ) return;
    	if ( buttonText == Localization.Get("yes") ) Application.Quit();
    }
    public virtual bool isLoadStart { get { return _isLoadStart; } }
    
    /// <summary>
    /// Returns false until levels 1 through 6 of location 1 are complete. After that an ad is shown
    /// if enough time has passed and after-results ads are enabled. Example: interval 120, timer
    /// 100 and current time 250 gives 150 &gt; 120, so an ad is shown. The timer itself is not
    /// reset here.
    /// </summary>
    public virtual bool TryShowInterstitial()
    {
    	bool result = false;
    	for ( int i = 1 ; i <= 6 ; i++ ) if ( !IsCompleteLevel(1, ((uint)i)) ) return false;
    	if ( Time.realtimeSinceStartup - tryShowInterstitialTimer > interstitialTimeInterval && showIntersitialAfterResults == true )
    	{
    		AdsPlugin.ShowAd(AdType.INTERSTITIAL);
    		result = true;
    	}
    	return result;
    }
    /// <summary>
    /// Turns the GUI camera on or off by toggling the camera on the object named "_CameraGUI".
    /// </summary>
    public virtual void ShowInterface(bool show) { (GameObject.Find("_CameraGUI").GetComponent<Camera>()).enabled = show; }
    
    [System.Serializable]
    public class FlurryIOS
    {
        public string testKey;
        
        public string prodKey;
        
        public virtual string GetKey() { return prodKey; }
    }

    [System.Serializable]
    public class FlurryAndroid
    {
        public string testKey;
        
        public string prodKey;
        
        public string prodKeyTouchTunes;
        
        /// <summary>
        /// Builds flagged as isTouchTunesApp use their own production key, and all other builds use
        /// prodKey.
        /// </summary>
        public virtual string GetKey()
        {
        	return ( !PluginTools.isTouchTunesApp ? prodKey : prodKeyTouchTunes );
        }
    }

    [System.Serializable]
    public class FuseBoxxKey
    {
        public string androidAJA;
        
        public string androidROW;
        
        public virtual string GetKey() { return androidROW; }
    }
}
