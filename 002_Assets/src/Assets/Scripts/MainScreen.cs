/*
 * Builds and runs the main menu screen: it stacks a background clip under the menu clip, plays the
 * intro animations once loading finishes, and sets up the menu buttons only after the fade-in has
 * ended. Each button click is routed by the clicked clip's name to a screen-state change, a link
 * or a share sheet. Ads are shown or hidden as this screen gains or loses focus, and only once the
 * splashes have loaded.
 */
using System;
using UnityEngine;
using pumpkin.display;
using pumpkin.events;
using Boo.Lang.Runtime;

[System.Serializable]
public class MainScreen : PageGUI
{
	/// <summary>
	/// Separate root clip drawn behind _mBase; InitLoad fades its colour from black to white.
	/// </summary>
	private MovieClip _mBackground;
	
	// Constructor
	public MainScreen (GUIManager2 manager) : base (manager)
	{
		INIT_POSITION = new Vector2 (0, 0);
		ALIGNMENT = PagePosition (PageGUI.Side.CENTER, PageGUI.Side.BOTTOM);
		
		_Init ();
	}
	
	// Main functions
	private void _Init ()
	{
		Vector2 initPos = new Vector2 (0, 0);
		// The background gets the alignment offset subtracted, while the menu clip sits at the
		// origin.
		_mBackground = CreateRootMC ("Shared1.swf", "Background", initPos - ALIGNMENT);
		_mBase = CreateRootMC ("Union.swf", "MainScreen", initPos);
		// Stops every nested animation so nothing plays before InitLoad starts the intro.
		_mBase.stopAll ();
		position = INIT_POSITION;
		AddScreen (position);
		
		LoadCall (InitLoad);
	}

	private void InitLoad ()
	{
		PlayFromTo (_mBase, "_START", "menu", true, _AnimState_FadeInEnd);
		var os = Version.GetCurrentOS();
		var platform = UnityEngine.Application.platform;
		// Picks state2 on iPhone with OS 6.0.0 or later, or on any Android; every other case gets
		// state1.
		if((os >= new Version("6.0.0") && platform == RuntimePlatform.IPhonePlayer) || platform == RuntimePlatform.Android)
			GET(_mBase, "rightContainer").gotoAndStop("state2");
		else
			GET(_mBase, "rightContainer").gotoAndStop("state1");
		PlayFromTo (GET(_mBase, "leftContainer/animator"),"_CURRENT", "_END");
		PlayFromTo (GET(_mBase, "rightContainer/animator"),"_CURRENT", "_END");
		PlayFromTo (GET(_mBase,"rightDownContainer/animator"), "_CURRENT", "_END");
		PlayFromTo (GET(_mBase, "gameLogo"), "_START", "normal");
		
		SideTo(GET(_mBase, "leftContainer/animator"), Side.LEFT);
		SideTo(GET(_mBase, "rightContainer/animator"), Side.RIGHT);
		SideTo(GET(_mBase, "rightDownContainer/animator"), Side.BOTTOM | Side.RIGHT);
		
		SetPos (GET (_mBase, "fox/foxAnim"), new Vector2 (GetWidth (), GetHeight ()) / 2);
		var w = _screen.x;
		var h = _screen.y;
		// Fox scale comes from the screen's aspect ratio: 1024 wide by 768 high gives
		// 768/1024/0.75 = 1, and 1136 by 640 gives about 0.75.
		var scale = h / w / 0.75f;
		GET (_mBase, "fox/foxAnim").scaleX = scale;
		GET (_mBase, "fox/foxAnim").scaleY = scale;
		GET (_mBase, "fox/foxAnim/FoxPropeller").play ();

		ColorFromTo (_mBackground, Color.black, Color.white, 0.3f);
	}

	override public void InFocusMenu (string state)
	{
		base.InFocusMenu (state);
		// Before the splashes have loaded, focus changes leave the ad alone.
		if (GUIManager2.isSplashesLoaded) {
			if (state == "MainScreen") {
				// Checks isAdActive so an ad already on screen is not requested again.
				if (!AdsPlugin.isAdActive) AdsPlugin.ShowAd ();
			} else {
				AdsPlugin.HideAd ();
			}
		}
	}
	
	override public void Extern_Update ()
	{
		base.Extern_Update ();
		if (isNowMyState) {
			// Runs on every update while this screen is the current state, keeping that button
			// hidden.
			if (!RuntimeServices.EqualityOperator(GET(_mBase, "rightContainer/animator/gamecenterAnimator/gamecenterButton"),  null))
				GET(_mBase, "rightContainer/animator/gamecenterAnimator/gamecenterButton").visible = false;
		}
	}
	
	// Events functions
	private void _AnimState_FadeInEnd (MovieClip arg)
	{
		// The first pass plays from the current frame; _AnimLoop_Fox then repeats normal to
		// fadeOut.
		PlayFromTo (GET(_mBase, "fox/foxAnim"), "_CURRENT", "fadeOut", _AnimLoop_Fox);

		// Buttons are wired only here, after the fade-in ends, so clicks during the intro do
		// nothing.
		_ButtonAdd ("fox/foxAnim/playButton");
		_ButtonAdd ("leftContainer/animator/storyButton");
		_ButtonAdd ("rightContainer/animator/infoButton");
		_ButtonAdd ("rightContainer/animator/sharedButton");
		_ButtonAdd ("rightContainer/animator/facebookButton");
		_ButtonAdd ("rightContainer/animator/twitterButton");
		_ButtonAdd ("rightDownContainer/animator/settingButton");
		// The state may have changed during the fade-in, so the ad is shown only if this screen is
		// still current.
		if (gui.state == "MainScreen")
			AdsPlugin.ShowAd ();
	}

	override public void ChangeMenuEvent (string state)
	{
		if (isNowMyState) {
			SetLanguageMC (GET (_mBase, "gameLogo/logotype"), app.GetLanguageShort ());
		}
	}
	private void _AnimLoop_Fox (MovieClip arg)
	{
		PlayFromTo (GET (_mBase, "fox/foxAnim"), "normal", "fadeOut", _AnimLoop_Fox);
	}
	
	private void _ButtonAdd (string path)
	{
		MovieClip btnMC = GET(_mBase, path);
		if (!RuntimeServices.EqualityOperator(btnMC, null)) {
			// Paths whose clip is missing are skipped, so not every listed button needs to exist.
			MButton btn = MButton.SafeCreate (btnMC, null, this, false);
			btn.click = _Event_ClickButton;
		}
	}
	
	private void _Event_ClickButton (MButton m, MouseEvent e)
	{
		// The clicked clip's name picks the action, so names must match the strings below exactly.
		string name = ((e.target as MovieClip)).name;
		if (name == "playButton") {
			if (this.gui.isCompleteFirstLevel )
				gui.state = "LocationScreen";
			else
				gui.state = "WelcomeScreen";
		} else if (name == "storyButton")
			UnityEngine.Application.OpenURL (Localization.Get ("storyURL"));
		else if (name == "infoButton")
			gui.state = "CreditsScreen";
		else if (name == "facebookButton")
			UnityEngine.Application.OpenURL ("https://www.facebook.com/ExampleMaker/");
		else if (name == "twitterButton") {
			Version v = Version.GetCurrentOS();
			// The share sheet is used from OS 5.0.0; older versions open a web page instead.
			if(v >= new Version("5.0.0"))
				SharePlugin.Share(Localization.Get("shared","http://link.example/game"));
			else
				UnityEngine.Application.OpenURL ("https://twitter.com/examplemaker/");
		} else if (name == "settingButton")
			gui.state = "SettingScreen";
		else if (name == "gamecenterButton"){
			AdsPlugin.HideAd ();
			GameCenterPlugin.ShowAllTimeLeaderboard ();
		} else if (name == "sharedButton")
			SharePlugin.Share(Localization.Get("shared","http://link.example/game"));
	}
}
