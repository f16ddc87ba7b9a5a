// The menu's jobs, each from the start as the player clicks through them, and the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using pumpkin.display;

public class MenuJobsTests
{
	const string PLAY = "MainScreen/fox/foxAnim/playButton";
	const string CONTENT = "Main/contentContainer/content/";
	const string PLAY_BUTTON = "Main/playButtonContainer/playButtonContainer2/playButtonAnimator/playButton";
	const string LEVELS = "LevelScreen/contentContainer/LevelButtonExtend";

	public class OptionHearer : MonoBehaviour
	{
		public int changed;
		/// <summary>
		/// Counts each MessageChangeOption this object receives.
		/// </summary>
		void _ChangeOption(MessageChangeOption msg) { changed++; }
	}

	// Starts the game with fresh saved options, or the saved progress given, and waits for the main menu.
	static void ToMainMenu(params string[] saved)
	{
		while (EtceteraAndroid.isAlertOpen) EtceteraAndroid.ClickAlertButton(EtceteraAndroid.alertButtons.Last());
		// answerPaid is static, so each test starts with the store answering not paid.
		StoreService.answerPaid = false;
		Session.Start("start", saved);
		Assert.True(Session.RunUntil(() => Player.Find(PLAY) != null, 8f));
	}

	static void Click(string path)
	{
		Assert.True(Player.Click(path), "no " + path);
	}

	static void Key(KeyCode key)
	{
		Player.Key(key, 0f);
		Player.Run(0.1f);
	}

	static string State { get { return Managers.GetGUI().state; } }
	static PageGUI Page(string name) { return Managers.GetGUI().GetPage(name); }
	static string Label(string path) { var mc = Player.Find(path) as MovieClip; return mc == null ? null : mc.currentLabel; }
	static string Text(string path) { var t = Player.Find(path) as pumpkin.text.TextField; return t == null ? null : t.text; }

	static readonly string[] PAGES = { "MainScreen", "WelcomeScreen", "LocationScreen", "LevelScreen", "SettingScreen", "SettingControlScreen", "CreditsScreen" };

	// Until the GUI has moved to the page and let the one before go.
	static void UntilState(string state)
	{
		// Reaching the state is not enough: every other page must be gone or deactivated, or its
		// buttons could still take clicks.
		Assert.True(Session.RunUntil(() => State == state && PAGES.All(p => p == state || Page(p) == null || !Page(p).isActivate), 3f),
			"state " + State + ", not " + state);
	}

	// Swipes the locations until the given one is in the middle (its name is shown).
	static void SwipeTo(int location, float dx)
	{
		Assert.True(Player.Swipe("LocationScreen", dx, 0f));
		string name = Localization.Get(Labels.locationKey[location]);
		Assert.True(Session.RunUntil(() => Text("LocationScreen/Descript/innerText") == name, 2f));
	}

	// The player has won level 1-1, so level 1-2 is open and play leads to the locations.
	static readonly string[] LEVEL_ONE_WON = Session.Won("Forest glade", 1, 1);

	// Job 1: the first play introduces the controls; the accelerometer is chosen, calibrated with the device
	// held at 30 degrees and set to three quarters of the sensitivity range (a press halfway from the slider's
	// middle to its end); play loads level 1-1.
	[Fact]
	public void FirstPlayChoosesAControlAndLoadsTheFirstLevel()
	{
		ToMainMenu();
		Click(PLAY);
		Assert.True(Session.RunUntil(() => Player.Find("Main/button1") != null, 6f));
		Assert.Equal("WelcomeScreen", State);
		Click("Main/button1");
		Assert.True(Session.RunUntil(() => Page("WelcomeScreen").ContainsElement("settingBtnAcc"), 4f));
		Click(CONTENT + "settingButton");
		// With y at -0.5 and z at -0.866 (the sine and cosine of 30 degrees), the device is held
		// at 30 degrees, which is the angle saved below.
		Input.SetAcceleration(new Vector3(0f, -0.5f, -0.866f));
		Click(CONTENT + "calibrateBox");
		// The press lands 20 pixels right of the slider's middle, and the saved sensitivity comes
		// out as 1.25.
		Assert.True(Player.Click(CONTENT + "sensitivityScroll0", 20f, 0f));
		Click(CONTENT + "backButton");
		Assert.True(Session.RunUntil(() => Page("WelcomeScreen").ContainsElement("playButton"), 3f));
		Click(PLAY_BUTTON);

		Assert.True(Session.RunUntil(() => Application.loadedLevelName == "Level_1_1", 3f));
		Assert.Equal((int)Control.Accelerometer, PlayerPrefs.GetInt("Control/typeControl"));
		Assert.Equal(30f, PlayerPrefs.GetFloat("Control/baseGameAngleY"), 1);
		Assert.Equal(1.25f, PlayerPrefs.GetFloat("Control/baseAccSensitivity"), 3);
		Assert.Empty(Host.Exceptions);
	}

	// Job 2: later plays go to the locations; the locked "Chickyard" tells the stars it needs and stays shut;
	// "Forest glade" opens on its 21 levels, a locked level does nothing and an open one loads its scene.
	[Fact]
	public void LaterPlaysPickALocationAndAnOpenLevel()
	{
		ToMainMenu(LEVEL_ONE_WON);
		Click(PLAY);
		UntilState("LocationScreen");
		// "Chickyard" needs 40 stars.
		Assert.Equal("40", Text("LocationScreen/Empty/Informer#2/starNeed/numStar"));
		SwipeTo(1, -200f);
		Player.Run(1f);
		Click("LocationScreen/Empty/Informer#2");
		Assert.Equal("37", Text("LocationScreen/Empty/Informer#2/message/insertText/numStar"));	// 40 less the 3 won
		Click("LocationScreen/Empty/Informer#2");
		// A second click on the locked location only changes its frame to "state2"; the page stays
		// the same.
		Assert.True(Session.RunUntil(() => Label("LocationScreen/Empty/Informer#2") == "state2", 1f));
		Assert.Equal("LocationScreen", State);
		Assert.Empty(Host.Exceptions);

		SwipeTo(0, 200f);
		Click("LocationScreen/Empty/Informer");
		UntilState("LevelScreen");
		Assert.NotNull(Player.Find(LEVELS + "#21"));
		Assert.Equal("normal", Label(LEVELS + "#2"));
		Assert.Equal("lock", Label(LEVELS + "#3"));
		Click(LEVELS + "#3");
		// A locked level button has no content to click, so the click loads nothing.
		Assert.Null(Player.Find(LEVELS + "#3/content"));
		Player.Run(0.2f);
		Assert.Equal("Menu_Screen", Application.loadedLevelName);

		Click(LEVELS + "#2/content");
		Assert.True(Session.RunUntil(() => Application.loadedLevelName == "Level_1_2", 3f));
		// The exceptions are joined into one string so that a failure prints them.
		Assert.Equal("", string.Join("\n", Host.Exceptions));
	}

	// Job 3: the switches mute their sound kinds, the language button changes every page's texts, the
	// controls page saves the joystick options and announces them; all of it is there on the next start.
	[Fact]
	public void SettingsMuteSwitchLanguageAndSaveControls()
	{
		ToMainMenu();
		var hearer = new GameObject("hearer").AddComponent<OptionHearer>();
		Messenger.instance.Listen("ui", hearer);
		Click("MainScreen/rightDownContainer/animator/settingButton");
		UntilState("SettingScreen");
		Assert.True(Session.RunUntil(() => Label("SettingScreen/musicButton") == "check", 2f));
		Click("SettingScreen/musicButton");
		Click("SettingScreen/sfxButton");
		Click("SettingScreen/voiceButton");
		Assert.True(Managers.GetSound().mute.music);
		Assert.True(Managers.GetSound().mute.sfx);
		Assert.True(Managers.GetSound().mute.voice);
		Assert.Equal(1, PlayerPrefs.GetInt("Sound/muteMusic"));

		Click("SettingScreen/languageButton");
		Assert.Equal("es", Managers.GetApp().GetLanguageShort());
		Assert.Equal(Localization.Get("settings"), Text("SettingScreen/settings/innerText"));
		// Checking the literal text as well makes sure the language really changed, not just that
		// a key was looked up.
		Assert.Equal("AJUSTES", Text("SettingScreen/settings/innerText"));

		Click("SettingScreen/controlsButton");
		UntilState("SettingControlScreen");
		Assert.Equal(Localization.Get("selectControls"), Text("Main/header/innerText"));
		Click("Main/buttonLabel3");
		Assert.True(Session.RunUntil(() => Page("SettingControlScreen").ContainsElement("settingBtnJoy"), 3f));
		Click(CONTENT + "settingButton");
		Click(CONTENT + "fixedCheck");
		// The press lands 40 pixels left of the middle and saves 0.4.
		Assert.True(Player.Click(CONTENT + "sensitivityScroll1", -40f, 0f));
		Click("BackButton");
		UntilState("SettingScreen");
		// The options are announced once, on leaving the controls page, and not for each change.
		Assert.Equal(1, hearer.changed);
		Assert.Equal((int)Control.Joystick, PlayerPrefs.GetInt("Control/typeControl"));
		Assert.Equal(0, PlayerPrefs.GetInt("Control/fixedJoy"));
		Assert.Equal(0.4f, PlayerPrefs.GetFloat("Control/baseJoySensitivity"), 3);

		// Resume starts again with the saved prefs kept, unlike ToMainMenu.
		Session.Resume("start");
		Assert.True(Session.RunUntil(() => Player.Find(PLAY) != null, 8f));
		Assert.True(Managers.GetSound().mute.music);
		Assert.True(Managers.GetSound().mute.sfx);
		Assert.Equal("es", Managers.GetApp().GetLanguageShort());
		Assert.Equal(Control.Joystick, Managers.GetApp().GetControl());
		Assert.Empty(Host.Exceptions);
	}

	// Job 4: the credits open their four addresses and go back to the main menu.
	[Fact]
	public void CreditsOpenTheirAddressesAndGoBack()
	{
		ToMainMenu();
		Click("MainScreen/rightContainer/animator/infoButton");
		UntilState("CreditsScreen");
		Click("CreditsScreen/page1/eulaButton");
		Assert.Equal(Localization.Get("eulaURL_Android"), Host.LastOpenedURL);
		Click("CreditsScreen/page1/policyButton");
		Assert.Equal(Localization.Get("policyURL"), Host.LastOpenedURL);
		Click("CreditsScreen/page1/serviceButton");
		Assert.Equal(Localization.Get("serviceURL"), Host.LastOpenedURL);
		Click("CreditsScreen/page1/credits1/referenceButton");
		Assert.Equal("http://studio.example/", Host.LastOpenedURL);
		Click("BackButton");
		UntilState("MainScreen");
	}

	// Job 5: story and facebook open their addresses; share and twitter share the game's link.
	[Fact]
	public void StoryFacebookOpenAddressesAndShareSharesTheLink()
	{
		ToMainMenu();
		Click("MainScreen/leftContainer/animator/storyButton");
		Assert.Equal(Localization.Get("storyURL"), Host.LastOpenedURL);
		Click("MainScreen/rightContainer/animator/facebookButton");
		Assert.Equal("https://www.facebook.com/ExampleMaker/", Host.LastOpenedURL);

		// The share output goes to the console. The finally block puts the console back even if a
		// click fails.
		TextWriter console = System.Console.Out;
		var output = new StringWriter();
		System.Console.SetOut(output);
		try
		{
			Click("MainScreen/rightContainer/animator/sharedButton");
			Click("MainScreen/rightContainer/animator/twitterButton");
		}
		finally { System.Console.SetOut(console); }
		string shared = "nothing shared: " + Localization.Get("shared", "http://link.example/game");
		// There must be one such line for each of the two buttons.
		Assert.Equal(2, output.ToString().Split('\n').Count(line => line.Contains(shared)));
		Assert.Equal("MainScreen", State);
	}

	// Job 6: unlock all and remove ads go to the store, which answers not paid: the player sees the failure
	// and nothing unlocks. The back key leads from the levels to the locations.
	[Fact]
	public void UnlockAllAndRemoveAdsFailWhenNotPaid()
	{
		ToMainMenu(LEVEL_ONE_WON);
		Click(PLAY);
		UntilState("LocationScreen");
		Click("UnlockButton");
		Assert.True(Session.RunUntil(() => EtceteraAndroid.isAlertOpen, 1f));
		Assert.Null(EtceteraAndroid.progressMessage);
		Assert.Equal(Localization.Get("purchaseFailed", "Google Play"), EtceteraAndroid.alertMessage);
		Assert.True(Player.Answer(Localization.Get("ok")));
		Assert.True(Player.Find("UnlockButton").visible);
		// Level 3 of location 1 stays locked after the failed purchase.
		Assert.True(Managers.GetApp().IsLockLevel(1, 3));

		Click("LocationScreen/Empty/Informer");
		UntilState("LevelScreen");
		Click("RemoveADSButton");
		Assert.True(Session.RunUntil(() => EtceteraAndroid.isAlertOpen, 1f));
		Assert.True(Player.Answer(Localization.Get("ok")));
		Assert.False(Managers.GetApp().isAdsRemoved);
		Assert.True(Player.Find("RemoveADSButton").visible);
		Assert.Equal("lock", Label(LEVELS + "#3"));

		Key(KeyCode.Escape);
		// Escape from the levels goes back to the locations.
		Assert.Equal("LocationScreen", State);
	}

	// When the store does answer paid, unlock all opens every level that has a scene and the button goes away;
	// a restore (the settings' button, hidden in this version) gives back only what was bought.
	[Fact]
	public void UnlockAllPaidOpensTheLevelsAndHidesTheButton()
	{
		ToMainMenu(LEVEL_ONE_WON);
		Click(PLAY);
		UntilState("LocationScreen");
		Click("LocationScreen/Empty/Informer");
		UntilState("LevelScreen");
		StoreService.answerPaid = true;
		try
		{
			Click("UnlockButton");
			Assert.True(Session.RunUntil(() => Label(LEVELS + "#3") == "normal", 1f));
			// After a restore, only the bought unlock comes back: ads are still shown.
			new MessageOnRestoreIAP();
			Player.Run(0.2f);
		}
		finally { StoreService.answerPaid = false; }
		Assert.False(Player.Find("UnlockButton").visible);
		Assert.False(Managers.GetApp().IsLockLevel(1, 21));
		Assert.False(Managers.GetApp().isAdsRemoved);
		Assert.Equal(Localization.Get("purchasesRestored"), EtceteraAndroid.alertMessage);
	}

	// Job 7: the back key goes back page by page, saving the controls on the way; on the main menu it asks
	// whether to quit: no stays, yes quits.
	[Fact]
	public void BackKeyGoesBackAndAsksBeforeQuitting()
	{
		ToMainMenu();
		Click("MainScreen/rightDownContainer/animator/settingButton");
		UntilState("SettingScreen");
		Assert.True(Session.RunUntil(() => Player.Find("SettingScreen/controlsButton") != null, 2f));
		Click("SettingScreen/controlsButton");
		UntilState("SettingControlScreen");
		Click("Main/buttonLabel1");
		Key(KeyCode.Escape);
		Assert.Equal("SettingScreen", State);
		// Leaving with the back key still saves the control chosen on that page.
		Assert.Equal((int)Control.Accelerometer, PlayerPrefs.GetInt("Control/typeControl"));
		Key(KeyCode.Escape);
		UntilState("MainScreen");

		Key(KeyCode.Escape);
		Assert.Equal(Localization.Get("wantToQuit"), EtceteraAndroid.alertMessage);
		// "No" must leave the game running; only "yes" asks it to quit.
		Assert.True(Player.Answer(Localization.Get("no")));
		Player.Run(0.1f);
		Assert.False(Host.QuitRequested);
		Key(KeyCode.Escape);
		Assert.True(Player.Answer(Localization.Get("yes")));
		Assert.True(Host.QuitRequested);
	}

	// A level whose scene is missing stays locked, even when the saved progress says it is open.
	[Fact]
	public void ALevelWithoutItsSceneStaysLocked()
	{
		Host.Reset();
		// The prefs file is named after the process, so test processes running side by side do not
		// share saved progress.
		Host.PlayerPrefsFile = Path.Combine(Path.GetTempPath(), "foxhunt-test-" + Environment.ProcessId + "-levels.prefs");
		PlayerPrefs.DeleteAll();
		// Only level 2's scene exists. Level 3 is open in the prefs but has no scene, so it stays
		// locked, and level 4 has neither.
		Host.RegisterScene("Level_1_2", () => { });
		PlayerPrefs.SetInt("Locations/Forest glade/Level_2/isLock", 0);
		PlayerPrefs.SetInt("Locations/Forest glade/Level_3/isLock", 0);
		var levels = new LevelsInfo("Locations");
		Assert.False(levels.IsLockLevel("Forest glade", 2));
		Assert.True(levels.IsLockLevel("Forest glade", 3));
		Assert.True(levels.IsLockLevel("Forest glade", 4));
	}
}
