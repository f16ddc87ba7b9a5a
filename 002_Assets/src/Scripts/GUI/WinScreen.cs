/*
 * Shows the level-complete screen, records the finished level's results and then plays an animated
 * score, timer and star sequence. The constructor builds and centres the view, starts its intro
 * animation and immediately runs `_WinLogic`, which adds the time bonus, updates level, location
 * and total bests, completes the level, unlocks the next one and saves. When the intro ends,
 * `_Anim_EndBase` wires the buttons and text fields. It then either drains the timer bar frame by
 * frame, adding the bonus to the displayed score, or goes straight to the stars. Stars play one
 * after another, and after the last earned star a high-score seal plays if the new score beats the
 * old best.
 */
using System;
using UnityEngine;
using Boo.Lang.Runtime;
using pumpkin.text;
using pumpkin.display;
using pumpkin.events;

[System.Serializable]
public partial class WinScreen : PageGUI
{
	public WinScreen( GUIManager2 manager )
	:base( manager )
	{
		_Init();
	}
	
	private void _Init() {
		
		INIT_POSITION						= new Vector2( 0, 0 );
		ALIGNMENT							= PagePosition( PageGUI.Side.TOP,	PageGUI.Side.LEFT );
        SCENE_MENU_NAME = "Menu_Screen";
		SPEED_COUNTER						= 0.5f;
		// Five single-digit fields, matching the five-character padding in `_SetCountText`.
		_scoreCountText						= new TextField[5];
		onlyLifeInSelfState					= false;

		// Create View SWF-wrapper
		_mBase								= CreateRootMC( "GameScreen.swf", "WinScreen" );
									
		position							= INIT_POSITION;
		AddScreen( position + ALIGNMENT );
		
		// Centres the clip, rounding up; for example, a stage width of 1024 and a clip width of
		// 800 give x = 112.
		_mBase.x							= Mathf.Ceil( (_stage.stageWidth  - _mBase.width) / 2 );
		_mBase.y							= Mathf.Ceil( (_stage.stageHeight - _mBase.height) / 2 );
		
		_content							= GET( _mBase, "content" );
		
		PlayFromTo( _content, "_START", "_END", _Anim_EndBase );
		
        if (level.useLevelTimer)
            _factorLine = ((gui.GetPage("GameScreen") as GameScreen).GetElement("timeline") as MTimeline).factorLine;
		SetBack( _mBase );

		_WinLogic();
		
		AddTextLink( _content, "time/innerText",			"timeBonus",	"f0s24e2" );
		AddTextLink( _content, "time/scoreText",			"score",		"f0s24e2" );
		AddTextLink( _content, "highScore/innerText",		"highScore",	"f0s24e3" );
		
		MovieClip language					= PageGUI.CreateMovieClip( PathToSWF("Shared2.swf"), "TextCompleted" );
		SetLanguageMC					( language, app.GetLanguageShort() );
		
		GET( _content, "header" ).addChild( language );
	}

	private void _WinLogic(){
		// These display values are captured before `_RefreshScoreData` adds the time bonus, so
		// `_scoreVisual` is the score without the bonus and `_scoreHighVisual` is the best score
		// before this run.
		_timeVisual							= level.GetCurrentTime();
        _timeMaxVisual = level.GetTimeForLevel();
		_scoreVisual						= level.score;
		_scoreHighVisual					= (int)level.bestScore;

		// Score must be refreshed first, because the level-best check and the star count both read
		// the bonus-included `level.score`.
		_RefreshScoreData					();
		_RefreshLevelData					();
		_RefreshLocationData				();
		_RefreshTotalData					();
		
		app.CompleteLevel                   ( (int)app.targetLoadLocationNum, app.targetLoadLevelNum );
		app.UnlockNextLevel                 ( false );

        _RefreshStarAchiData                ();

		PlaySoundSfxAdditive			    ( "Sounds/music/new_level_success" );
                
        // Chapter discovered
        int locationNumber = Managers.GetApp().UnlockLocations();
        // -1 means no location was unlocked; location numbers start at 1, hence the `- 1` index
        // into `Labels.locationKey`.
        if (locationNumber != -1) new MessageOnAchievement(Labels.locationKey[locationNumber - 1], "newChapter", "loc" + locationNumber, "chapter");
		app.SaveLevels						();
	}
	
	private void _RefreshScoreData(){
		if( level.useLevelTimer )
            level.score = (int)( level.score + level.GetCurrentTime() * LevelManager.timeCostScore );
		level.starThisGame					= (int)_GetCollectStar( level.score );
		_starVisual 						= (uint)level.starThisGame;
		_scoreMaxVisual						= level.score;
	}
	
	private void _RefreshLevelData(){
		// Level Score
		if( level.score > (int)level.bestScore )
			app.SetScoreBest				( app.GetNameLocationByNumber(app.targetLoadLocationNum), app.targetLoadLevelNum, level.score );
		_scoreHighMaxVisual					= app.GetScoreBest( app.GetNameLocationByNumber(app.targetLoadLocationNum), app.targetLoadLevelNum );
	}
	
	private void _RefreshLocationData(){
		// Location Score
		int locationScore					= (int)app.GetLocationScoreBest( app.targetLoadLocationNum );
		int locationScoreCurrent			= (int)app.GetLocationScoreBestSummary( app.targetLoadLocationNum );
		if( locationScoreCurrent > locationScore )
			app.SetLocationScoreBest		( app.targetLoadLocationNum, (uint)locationScoreCurrent );
	}
	
	private void _RefreshTotalData(){
		// Total Score
		int totalScore						= (int)app.GetTotalScore();
		int totalScoreCurrent				= (int)app.GetScoreTotalSummary();
		if( totalScoreCurrent > totalScore )
			app.SetTotalScore				( (uint)totalScoreCurrent );
	}
	
	private void _RefreshStarAchiData() {
		if ( level.starThisGame > (int)level.bestStar ) {
			
			string thisLocation				= app.GetNameLocationByNumber( app.targetLoadLocationNum );
			
			app.SetStarCount			    ( thisLocation, app.targetLoadLevelNum, (uint)level.starThisGame );
			// Only the stars gained over the previous best are added; for example, a best of 1 and
			// 3 stars now adds 2.
			Managers.GetAchi()              .AddAchi( "totalStar",                      (int)((long)level.starThisGame - (int)level.bestStar) );
			Managers.GetAchi()              .AddAchi( "star_"           + thisLocation, (int)((long)level.starThisGame - (int)level.bestStar) );
		}
		Managers.GetAchi().CheckAchi();
	}

	private void _Anim_EndBase( MovieClip arg ) {
		_mBase.stopAll							();
		MButton.SafeCreate( GET( _content, "menuButton" ),			"menuButton",		this, false, _Event_MenuButton );
		( GetElement( "menuButton" ) as MButton ).FadeInAct();
		
		MButton.SafeCreate( GET( _content, "restartButton" ),		"restartButton",	this, false, _Event_RestartButton );
		( GetElement( "restartButton" ) as MButton ).FadeInAct();
		
		// The next button also appears after the last level; `_Event_NextButton` then sends the
		// player to the menu instead of loading a level.
		if( app.IsCanLoadNextLevel() || app.IsEndLevels( app.targetLoadLocationNum, app.targetLoadLevelNum ) ) {
			MButton.SafeCreate( GET( _content, "nextButton" ),		"nextButton",		this, false, _Event_NextButton );
			( GetElement( "nextButton" ) as MButton ).FadeInAct();
		}else{
			GET( _content, "nextButton" ).visible = false;
		}
		
		PlayFromTo				( GET( _content, "shine" ), "_START", "_END", _Anim_EndShine );
		MovieClip counter			= GET( _content, "counter" );
		for( int i = 0; i < _scoreCountText.Length; i++ )
			_scoreCountText[i]		= counter.getChildByName( "s" + i ) as TextField; 
		
		_scoreHighText				= GET( _content, "highScore" ).getChildByName( "score" ) as TextField;
		
		if( level.useLevelTimer ) {
			GET( _content, "time" ).gotoAndStop( "time" );
			_timeline				= MTimeline.SafeCreate( GET( _content, "time/timeline" ), "timeline", this, false, _factorLine );
			// The bar starts at the fraction of time left; for example, 30 of 60 seconds gives
			// 0.5.
			_timeline				.val = _timeVisual / _timeMaxVisual;
		}else{
			GET( _content, "time" ).gotoAndStop( "hide" );
		}
		_SetCountText				(_scoreVisual);
		_scoreHighText				.text = _scoreHighVisual.ToString();
		
		if( level.useLevelTimer )
			_TimerTickBack();
		else
			_PlayStar();
	}
	
	private void _TimerTickBack(){
		GapCall( _Anim_Counter );	
	}
	
	private void _Anim_Counter( System.Object arg ){
		// At 0.5 per second, a full bar drains in two seconds.
		_timeline.val				-= SPEED_COUNTER * deltaTime;
		// Shows the base score plus the time drained so far times the time cost; for example, with
		// 60 seconds max, a bar at 0.25 that started from 30 seconds has drained 15 seconds, so 15
		// × `timeCostScore` is added.
		_SetCountText				( (int) ( _scoreVisual + (_timeVisual - _timeline.val * _timeMaxVisual) * LevelManager.timeCostScore ) );
		
		if( _transformSound == null )
			_transformSound 			= Managers.GetSound().PlayAudio( SoundType.Sfx, Managers.GetSound().GetAudio( "Sounds/sfx/count", false ) );
		
		// `GapCall` schedules the next step, so this repeats once per call until the bar reaches
		// zero.
		if( !( _timeline.val <= 0 ) ) {
			GapCall			( _Anim_Counter );
		}else{
			// Sets the exact final score, since the per-frame values are truncated to int.
			_SetCountText			(_scoreMaxVisual);
			GET( _content, "time" ).gotoAndStop( "hide" );
			_PlayStar				();
			Managers.GetSound().StopAudio( _transformSound );
		}
	}

	private void _PlayStar(){
		_PlayStar( 1 );
	}
	
	private void _Anim_EndShine( MovieClip arg ){
		// Restarts the shine each time it ends, so it loops for as long as the screen is shown.
		PlayFromTo				( GET( _content, "shine" ), "_START", "_END", _Anim_EndShine );
	}

	private void _Anim_EndStar( MovieClip arg ){
		// Reads the star number that `_PlayStar` stored on the clip, so that the next star chains
		// from it.
		int n                   = RuntimeServices.UnboxInt32( arg.userData );
		_PlayStar               ( n+1 );
	}
	
	private void _Anim_EndHighscore( MovieClip arg ) {
		new MessageOnShakeCamera();
		_scoreHighText.text		= _scoreMaxVisual.ToString();
		PlaySoundSfxAdditive			    ( "Sounds/sfx/effects/new_highscore" );
	}
	
	private void _PlayStar( int num ){
		// Stars 1 to `starThisGame` play in sequence; once `num` passes the earned count, the
		// high-score step runs instead.
		if( level.starThisGame >= num ) {
			
			PlaySoundSfxAdditive			    ( "Sounds/sfx/effects/new_star" + num );
			
			PlayFromTo				( GET( _content, "star" + num ), "start", "_END", _Anim_EndStar );
			GET( _content, "star" + num ).userData = num;
		}else{
			Managers.GetAss().ReactOnGetStars               ();
			// Compares the bonus-included score with the best captured before this run was saved.
			if( _scoreMaxVisual > _scoreHighVisual ) {
				Coroutiner.StartCoroutine	( Managers.GetAss().ReactOnNewHighScore() );
				PlaySoundSfxAdditive			    ( "Sounds/sfx/effects/new_highscore" );
				PlayFromTo				( GET( _content, "highScoreSeal" ), "_START", "_END", _Anim_EndHighscore );
				SetLanguageMC				( GET( _content, "highScoreSeal/label" ), app.GetLanguageShort() );
			}
		}
	}
	
	private void _Event_MenuButton( MButton m, MouseEvent e ) {
		app.LoadScene						( SCENE_MENU_NAME );
	}
	
	private void _Event_RestartButton(MButton m, MouseEvent e) {
		app.RestartScene					();
    }
	
	public void NextLevel(){
		// Lets other code trigger the next-level action without a click; the handler does not use
		// its arguments.
		_Event_NextButton(null, null);	
	}
	
	private void _Event_NextButton( MButton m, MouseEvent e ) {
		if( app.IsCanLoadNextLevel() ) {
			app.LoadNextLevel();
		}else{
			AppManager.isTheLastLeveLComplete= true;
			app.LoadScene					( SCENE_MENU_NAME );
		}
	}
	
	private uint _GetCollectStar( int score ) {
		// Thresholds are checked from highest to lowest; for example, with n1 = 100, n2 = 200 and
		// n3 = 300, a score of 250 gives 2 stars.
		return (uint)( score >= level.starScore.n3 ? 3 : score >= level.starScore.n2 ? 2 : score >= level.starScore.n1 ? 1 : 0 );
	}
	
	private void _SetCountText( int score ) {
		
		string scoreText = score.ToString();
		// Left-pads the score with zeros to five characters, so 42 becomes "00042"; with more than
		// five digits, only the leading five are written.
		for( ; scoreText.Length < 5; scoreText = "0" + scoreText ) {}
		
		for( int i = 0; i < _scoreCountText.Length; i++ )
			_scoreCountText[i].text = scoreText[i].ToString();
	
	}

}
