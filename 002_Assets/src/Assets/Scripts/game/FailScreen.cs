/*
 * Builds and runs the level-failure page. The constructor sets its placement and menu scene, then
 * builds it at once. Building loads the root clip, centres it, plays its intro and adds a reason
 * text taken from the game screen's end message. Buttons are wired only when the intro ends, and
 * the skip button appears only when the app says a next level can load.
 */
using UnityEngine;

[System.Serializable]
public class FailScreen : PageGUI {

	public FailScreen ( GUIManager2 manager )
		: base(manager) {	
		INIT_POSITION = new Vector2(0, 0);
		
		ALIGNMENT = PagePosition(PageGUI.Side.TOP, PageGUI.Side.LEFT);
		
		SCENE_MENU_NAME = "Menu_Screen";
		
		this.onlyLifeInSelfState = false;
		
	
		_Init ();
	}

	/// <summary>
	/// Reuses the restart handler; the nulls are harmless because that handler ignores both
	/// arguments.
	/// </summary>
	public void RestartScene() { _Event_RestartButton(null, null); }
	
	private void _Init () {
		_mBase = CreateRootMC( "GameScreen.swf", "FailScreen" );
	
		position = INIT_POSITION;
		AddScreen(position + ALIGNMENT);
		
		
		
		// Centring rounds up: a stage 800 wide and a clip 301 wide give x = ceil(249.5) = 250.
		_mBase.x = Mathf.Ceil((_stage.stageWidth - _mBase.width) / 2);
		_mBase.y = Mathf.Ceil((_stage.stageHeight - _mBase.height) / 2);
	
		PlayFromTo( _mBase, "_START", "_END", _Anim_EndBase );
	
	
		SetBack(_mBase);
		
		string reason = ((gui.GetPage("GameScreen") as GameScreen).messageEndGame as MessageOnLevelFail).reason;
		
		// A reason of "noise" picks TextNoise; any other value picks TextTimeout.
		pumpkin.display.MovieClip reasonMC = CreateMovieClip(PathToSWF("Shared2.swf"), reason == "noise" ? "TextNoise" : "TextTimeout");
		SetLanguageMC(reasonMC, app.GetLanguageShort());
		GET(_mBase, "head").addChild(reasonMC);
		
		
		pumpkin.display.MovieClip tryAgainMC = CreateMovieClip(PathToSWF("Shared2.swf"), "TextTryAgain");
		SetLanguageMC(tryAgainMC, app.GetLanguageShort());
		GET(_mBase, "label").addChild(tryAgainMC);
	
		AddTextLink( _mBase, "skipButton/skip/innerText", "skip", "f0s20e0" );
		
		app.UnlockNextLevel( false );
		
		
		PlaySoundSfx( "Sounds/music/new_level_fail" );
	}
	
	/// <summary>
	/// Runs as the intro's end callback, so no button can be clicked while the intro plays.
	/// </summary>
	private void _Anim_EndBase ( pumpkin.display.MovieClip arg ) {
		_mBase.stopAll();
		
		
		MButton.SafeCreate( GET(_mBase, "menuButton"), "menuButton", this, false, _Event_MenuButton  );
		(GetElement("menuButton") as MButton).FadeInAct();
	
		MButton.SafeCreate( GET(_mBase, "restartButton"), "restartButton", this, false, _Event_RestartButton  );
		(GetElement("restartButton") as MButton).FadeInAct();
	

		if ( Managers.GetApp().IsCanLoadNextLevel()  ) {
			MButton.SafeCreate( GET(_mBase, "skipButton"), "skipButton", this, false, _Event_SkipButton  );
			(GetElement("skipButton") as MButton).FadeInAct();
		} else {
			GET(_mBase, "skipButton").visible = false;
		}
	}
	
	
	
	
	
	private void _Event_MenuButton( MButton m, pumpkin.events.MouseEvent e ) {  app.LoadScene( SCENE_MENU_NAME ); }
	
	private void _Event_RestartButton( MButton m, pumpkin.events.MouseEvent e ) { app.RestartScene(); }
	
	private void _Event_SkipButton( MButton m, pumpkin.events.MouseEvent e ) { 
		// Levels are saved before the check, so saving happens even when no next level can load.
		app.SaveLevels();
		
		if ( Managers.GetApp().IsCanLoadNextLevel()  ) { Managers.GetApp().LoadNextLevel();}
	}
	
	
	
}
