/*
 * Runs the in-game HUD page built from a SWF movie clip; construction lays out the root clip,
 * binds the score and high-score texts and enters PLAY. _SetState switches between playing and
 * paused, pausing or resuming the app and fading in that state's buttons. The button handlers
 * resume, restart, open settings or load the menu scene. Each update copies the level score into
 * the score text, and score messages spawn a short animation at the scored object's screen
 * position.
 */
using UnityEngine;
using System;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

[System.Serializable]
public class GameScreenRunner : PageGUI
{
    [Serializable]
    public enum State
    {
        NONE,
        PLAY,
        PAUSE
    }

    /// <summary>
    /// Flags indexed by the State enum's int value, marking which states have had their buttons and
    /// texts created.
    /// </summary>
    private bool[] _isStateInit;
    private State _state;
    private MovieClip _markerContainer;
    private TextField _score;

    public GameScreenRunner(System.Object dummy) : base(null)
    {
        _isAltManager = true;

        INIT_POSITION = new Vector2(0, 0);
        ALIGNMENT = PagePosition(Side.LEFT, Side.TOP);

        SCENE_MENU_NAME = "Menu_Screen";
        _isStateInit = new bool[4];

        _state = State.NONE;

        _Init();
    }

    private void _Init()
    {
        position = INIT_POSITION;

        AddScreen(position + ALIGNMENT);

        BaseGUIManagerRunner.GetGUI().state = "GameScreenRunner";
        _mBase = CreateRootMC("GameScreenRunner.swf", "GameScreenRunner");
        _mBase.stopAll();

        SideTo(GET(_mBase, "content/upRightContainer"), Side.BOTTOM);
        SideTo(GET(_mBase, "content/upLeftContainer"), Side.RIGHT);


        AddTextLink(_mBase, "content/upRightContainer/scoreText", "score", "f0s24e0");
        AddTextLink(_mBase, "content/upRightContainer/highScoreText", "highScore", "f0s24e0");

        _markerContainer = GET(_mBase, "markerContainer");

        // Entering PLAY here also calls PlayGame and creates the pause button and the score texts.
        _SetState(State.PLAY);

    }


    public override void Extern_Update()
    {
        base.Extern_Update();

        // _score is set only on the first PLAY entry, so updates before that are skipped.
        if (isNowMyState && _score != null) { _score.text = ManagersRunner.GetLevel().score.ToString(); }
    }


    private void _SetState(State state)
    {
        // Transition part: runs only on a real change. It switches the root frame, fades in
        // buttons that already exist and pauses or resumes the app.
        if (_state != state)
        {
            _state = state;
            switch (state)
            {
                case State.PLAY:
                    _mBase.gotoAndStop("state1");
                    // On the first PLAY entry the pause button does not exist yet, so the
                    // ContainsElement guard skips this and the creation block below fades it in.
                    _MButtonFadeInAct("pauseButton");

                    ManagersRunner.GetApp().PlayGame();

                    break;
                case State.PAUSE:
                    _mBase.gotoAndStop("state2");
                    _MButtonFadeInAct("playButton");
                    _MButtonFadeInAct("helpButton");
                    _MButtonFadeInAct("replayButton");
                    _MButtonFadeInAct("menuButton");
                    _MButtonFadeInAct("settingButton");

                    ManagersRunner.GetApp().PauseGame();

                    break;
            }
        }

        // Creation part: runs once per state and builds that state's buttons on first entry.
        if (!_isStateInit[(int)state])
        {
            _isStateInit[(int)state] = true;
            MovieClip content = GET(_mBase, "content");
            switch (state)
            {
                case State.PLAY:

                    MButton.SafeCreate(GET(content, "upLeftContainer/pauseButton"), "pauseButton", this, false, _Event_PauseButton);
                    (GetElement("pauseButton") as MButton).FadeInAct();

                    bool hasBestScore = ManagersRunner.GetLevel().bestScore > 0;
                    
                    // Frame state2 shows the high-score text and is used only when the best score
                    // is above 0.
                    GET(content, "upRightContainer").gotoAndStop(hasBestScore ? "state2" : "state1");
                    if (hasBestScore) { (GET(_mBase, "content/upRightContainer").getChildByName("highScore") as TextField).text = ManagersRunner.GetLevel().bestScore.ToString(); }

                    _score = (GET(_mBase, "content/upRightContainer").getChildByName("score") as TextField);

                break;
                case State.PAUSE:
                    MButton m = null;

                    m = MButton.SafeCreate(GET(content, "upLeftContainer/playButton"), "playButton", this, false, _Event_PlayButton);
                    m.FadeInAct();

                    m = MButton.SafeCreate(GET(content, "upLeftContainer/replayButton"), "replayButton", this, false, _Event_ReplayButton);
                    m.FadeInAct();

                    m = MButton.SafeCreate(GET(content, "upLeftContainer/menuButton"), "menuButton", this, false, _Event_MenuButton);
                    m.FadeInAct();

                    m = MButton.SafeCreate(GET(content, "upLeftContainer/settingButton"), "settingButton", this, false, _Event_SettingButton);
                    m.FadeInAct();
                    break;
            }
        }
    }

    void _Event_PlayButton(MButton m, MouseEvent e)
    
    {
        _SetState(State.PLAY);
    }
    void _Event_PauseButton(MButton m, MouseEvent e)
    {
        _SetState(State.PAUSE);
    }
    void _Event_HelpButton(MButton m, MouseEvent e)
    {

    }
    void _Event_MenuButton(MButton m, MouseEvent e)
    {
        ManagersRunner.GetApp().LoadScene(SCENE_MENU_NAME);
    }
    void _Event_SettingButton(MButton m, MouseEvent e)
    {
        string pageName = "SettingScreen";

        // Activates the settings page only when IsPage reports it absent, so repeated presses do
        // not activate it again.
        if (!(this.guiAlt as BaseGUIManagerRunner).IsPage(pageName))
        {
            (this.guiAlt as BaseGUIManagerRunner).ActivatePage(pageName);
        }
        ManagersRunner.GetGUI().state = "SettingScreen";
    }
    void _Event_ReplayButton(MButton m, MouseEvent e)
    {
        ManagersRunner.GetApp().RestartScene();
    }
    private void _MButtonFadeInAct(string str)
    {
        if (ContainsElement(str)) (GetElement(str) as MButton).FadeInAct();
    }

    public override void SendMess(Message mess)
    {
        // Only score messages are handled; any other message is ignored.
        if (mess as MessageOnScorePrey != null)
        {
            MessageOnScorePrey m = mess as MessageOnScorePrey;
            AnimAtObjectPosition(m.prey.transform.position, m.score);
        }
    }
    public override void AnimAtObjectPosition(Vector3 pos, float score)
    {
        // Only scores of exactly 200 and 400 have an animation; any other value shows nothing.
        if (score == 200)
        {
            AnimAtObjectPosition(pos, GameScreen.AnimAtObjectType.SCORE_200);
            return;
        }
        else if (score == 400)
        {
            AnimAtObjectPosition(pos, GameScreen.AnimAtObjectType.SCORE_400);
            return;
        }
    }

    public override void AnimAtObjectPosition(UnityEngine.Vector3 pos, GameScreen.AnimAtObjectType type)
    {
        MovieClip target = null;
        Vector2 screenPos = guiAlt.mainCamera.WorldToScreenPoint(pos);
        // Unity screen y grows upward while clip y grows downward, so y is flipped against
        // _screen.y, then divided by the GUI scale. For example, _screen.y 768, y 600 and scale 2
        // give 84.
        screenPos = new Vector2(screenPos.x, _screen.y - screenPos.y) / BaseGUIManager.scale;
        switch (type)
        {
            case GameScreen.AnimAtObjectType.SCORE_200:
                target = PageGUI.CreateMovieClip(PathToSWF("GameScreen.swf"), "Score200");
                break;
            case GameScreen.AnimAtObjectType.SCORE_400:
                target = PageGUI.CreateMovieClip(PathToSWF("GameScreen.swf"), "Score400");
                break;
        }
        SetPos(target, screenPos);
        _markerContainer.addChild(target);

        // Plays from _START to _END; _Anim_EndScore then removes the clip from the marker
        // container.
        PlayFromTo(target, "_START", "_END", _Anim_EndScore);
    }

    void _Anim_EndScore(MovieClip arg0)
    {
        _markerContainer.removeChild(arg0);
    }
}
