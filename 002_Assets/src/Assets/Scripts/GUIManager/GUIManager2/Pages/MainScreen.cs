/*
 * Builds and runs the main menu page. The constructor sets the page position and calls _Init,
 * which creates the background and menu clips and hands InitLoad to LoadCall. InitLoad plays the
 * intro, places the side containers, centres and scales the fox, and fades in the background. When
 * the intro reaches "menu", _AnimState_FadeInEnd starts the fox loop and registers the buttons.
 * _Event_ClickButton routes clicks by clip name, and InFocusMenu shows or hides the ad whenever
 * focus changes.
 */
using pumpkin;
using UnityEngine;

using UnityScript.Lang;

using pumpkin.display;
using pumpkin.events;

using Boo.Lang;
using Boo.Lang.Runtime;

[System.Serializable]
public class MainScreen : PageGUI
{
	public MainScreen (GUIManager2 manager) : base(manager)  {
		INIT_POSITION = new Vector2(0,0);
		// ALIGNMENT must be assigned before _Init runs, because _Init offsets the background by
		// it.
		ALIGNMENT = PagePosition(PageGUI.Side.CENTER, PageGUI.Side.BOTTOM);
		_Init();
	}

	void _Init() {
		Vector2 pos = new Vector2(0,0);
		this._mBackground = this.CreateRootMC("Shared1.swf", "Background", pos-ALIGNMENT);

		this._mBase = this.CreateRootMC("Union.swf", "MainScreen", pos);
		// The menu clip stays frozen until InitLoad plays its frame ranges.
		this._mBase.stopAll ();

		this.position = INIT_POSITION;
		this.AddScreen(this.position);

		this.LoadCall(new System.Action(this.InitLoad));
	}

	void InitLoad () {





		// Buttons are registered only in the callback fired at "menu", so they cannot be clicked
		// during the intro.
		this.PlayFromTo(_mBase, "_START", "menu", true, _AnimState_FadeInEnd);

		// The two builds flagged in PluginTools show frame "state3" of the right container; all
		// other builds show "state2".
		if ( PluginTools.isAmazonKidsApp || PluginTools.isTouchTunesApp )
		this.GET(_mBase, "rightContainer").gotoAndStop("state3");
		else
		this.GET(_mBase, "rightContainer").gotoAndStop("state2");

		this.PlayFromTo(this.GET(_mBase, "leftContainer/animator"), "_CURRENT", "_END");
		this.PlayFromTo(this.GET(_mBase, "rightContainer/animator"), "_CURRENT", "_END");
		this.PlayFromTo(this.GET(_mBase, "rightDownContainer/animator"), "_CURRENT", "_END");

		this.PlayFromTo(this.GET(_mBase, "gameLogo"), "_START", "normal");
		
		this.SideTo(this.GET(_mBase, "leftContainer/animator"), PageGUI.Side.LEFT);
		this.SideTo(this.GET(_mBase, "rightContainer/animator"), PageGUI.Side.RIGHT);
		this.SideTo(this.GET(_mBase, "rightDownContainer/animator"), PageGUI.Side.RIGHT|PageGUI.Side.BOTTOM);

		// Centres the fox at half the page width and height.
		this.SetPos(this.GET(_mBase, "fox/foxAnim"), new Vector2(this.GetWidth(), this.GetHeight())/2);

		float w = _screen.x;
		float h = _screen.y;
		// The fox scales with the screen's height-to-width ratio against 0.75. A 1024x768 screen
		// gives 1, and a 1920x1080 screen gives 0.5625/0.75 = 0.75.
		float scale = (h/w) / 0.75f;

		this.GET(_mBase, "fox/foxAnim").scaleX = scale;
		this.GET(_mBase, "fox/foxAnim").scaleY = scale;

		this.GET(_mBase, "fox/foxAnim/FoxPropeller").play();

		this.ColorFromTo(_mBackground, Color.black, Color.white, 0.3f);
	}

	override public void InFocusMenu (string state) {

		base.InFocusMenu(state);

		// The else belongs to the state check. Ads change only when splashes are loaded and
		// adverts are on; the ad is hidden for any state other than "MainScreen".
		if ( GUIManager2.isSplashesLoaded && this.app.IsAdvertsActivated )
		if ( state == "MainScreen" ) {
		if ( AdsPlugin.isAdActive == false )
		AdsPlugin.ShowAd();
		} else
		AdsPlugin.HideAd();
	}

	override public void Extern_Update () 
	{
		base.Extern_Update();
	}

	void _AnimState_FadeInEnd (MovieClip arg) {
		// The first fox pass runs from its current frame; the callback then loops it.
		this.PlayFromTo(this.GET(_mBase, "fox/foxAnim"), "_CURRENT", "fadeOut", _AnimLoop_Fox);

		this._ButtonAdd("fox/foxAnim/playButton");

		this._ButtonAdd("leftContainer/animator/storyButton");
		this._ButtonAdd("rightContainer/animator/infoButton");
		this._ButtonAdd("rightContainer/animator/sharedButton");
		this._ButtonAdd("rightDownContainer/animator/settingButton");
	}

	override public void ChangeMenuEvent (string state) {
		if ( this.isNowMyState )
		{
			this.SetLanguageMC( this.GET( this._mBase, "gameLogo/logotype"), this.app.GetLanguageShort());
		}
	}

	void _AnimLoop_Fox (MovieClip arg) {
		// Each loop restarts at "normal", so frames before it play only once.
		this.PlayFromTo(this.GET(_mBase, "fox/foxAnim"), "normal", "fadeOut", _AnimLoop_Fox);
	}

	void _ButtonAdd (string path) {
		MovieClip mc = this.GET(_mBase, path);

		// A missing clip is skipped, so no button is created for it.
		if (!RuntimeServices.EqualityOperator(mc, null)) {
			MButton b = MButton.SafeCreate(mc, null, this, false);
			b.click = _Event_ClickButton;
		}
	}

	void _Event_ClickButton (MButton m, MouseEvent e) {


		// The action is chosen by the clicked clip's name.
		string name = (e.target as MovieClip).name;
		if ( name == "playButton" ) 
		{
			// On iPhone the terms are shown instead until the age criteria pass.
			if ( TermsPlugin.ageCriteriaPassed==false && Application.platform == RuntimePlatform.IPhonePlayer )
			TermsPlugin.ShowTerms();
			else
			if (this.gui.isCompleteFirstLevel)
			this.gui.state = "LocationScreen";
			else
			this.gui.state = "WelcomeScreen";
		}
		else
		if ( name=="storyButton" )
		{
			if ( PluginTools.isAmazonKidsApp || PluginTools.isTouchTunesApp )
			{
				// The 720p video is used when Helpers.IsHD(720) holds; otherwise the 480p one
				// plays.
				if ( Helpers.IsHD(720) )
				Helpers.PlayVideo("sf_intro_story_720p.mp4", Color.black);
				else
				Helpers.PlayVideo("sf_intro_story_480p.mp4", Color.black);
			}
			else
			Application.OpenURL(Localization.Get("storyURL"));
		}
		else
		if ( name=="infoButton" )
		{
			this.gui.state = "CreditsScreen";
		}
		else
		if ( name=="facebookButton" )
		{
			Application.OpenURL("https://www.facebook.com/ZenmeNixStudioLLC/");
		}
		else
		if ( name=="twitterButton" )
		{
			Version currentOS = Version.GetCurrentOS();
			// On OS 5.0.0 or later the link is shared; earlier versions open the profile page
			// instead.
			if ( currentOS >= new Version("5.0.0") )
			SharePlugin.Share(Localization.Get("shared", "http://bit.ly/flyingfoxgame"));
			else
			Application.OpenURL("https://twitter.com/zenmenixgames/");
		}
		else
		if ( name=="settingButton" )
		{
			if (TermsPlugin.ageCriteriaPassed==false && Application.platform == RuntimePlatform.IPhonePlayer)
			TermsPlugin.ShowTerms();
			else
			this.gui.state = "SettingScreen";
		}
		else
		if ( name=="gamecenterButton" )
		{
			// The ad is hidden before the leaderboard opens.
			AdsPlugin.HideAd();
			GameCenterPlugin.ShowAllTimeLeaderboard();
		}
		else
		if ( name=="sharedButton" )
		{
			SharePlugin.Share(Localization.Get("shared", "http://bit.ly/flyingfoxgame"));
		}
	}
}
