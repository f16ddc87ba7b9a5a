/*
 * In-game HUD page: it builds its display from the "GameScreen" root clip and switches between
 * PLAY, PAUSE and HIDE frames, creating each frame's widgets the first time that frame is shown.
 * Every frame, while this page is the current state, Extern_Update drains the achievement and
 * tutorial queues, follows the app's pause and explore flags, and refreshes the timer, score,
 * noise meter, star timeline, alarm sound, off-screen markers and arrows. Touches are split by
 * screen half: the left finger drives the joystick and the right finger drives the pickup button,
 * whose swipe becomes a throw direction. Game messages arrive through SendMess and go to scoring,
 * prey, win/fail, queue and purchase handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using UnityEngine;
using UnityScript.Lang;
using boo = global::Boo.Lang.Runtime;

[Serializable]
public partial class GameScreen : PageGUI {
    /// <summary>
    /// Fields are filled before _Init runs because _Init calls _SetState(PLAY), which reads
    /// ALIGNMENT, _noiseMC, _isStateInit and CHICKEN_SPACE_X. keyPickUpBtnCanPress is set true
    /// first so that _Init can turn it off for Level_1_1. Finger IDs start at -1, meaning no finger
    /// is claimed.
    /// </summary>
    public GameScreen(GUIManager2 manager) : base(manager) {
        this._queTutorial = new Queue<GameScreen.QInfo>();
        this.INIT_POSITION = new Vector2(0f, 0f);
        this.ALIGNMENT = base.PagePosition(PageGUI.Side.LEFT, PageGUI.Side.TOP);
        this.CHICKEN_SPACE_X = 40f;
        // Unity touch positions have their origin at the bottom left, so this rect spans the lower
        // 80% of the screen; a touch that begins in the top fifth claims no finger.
        this.FRAME_REACT_GUI = new Rect(0f, 0f, this._screen.x, this._screen.y * 0.8f);
        this.SCENE_MENU_NAME = "Menu_Screen";
        this.AREA_UPBUTTON = 100f;
        this.SPACE_POOL_MARKER = 10f;
        this.TIME_ACHIEVEMENT = 5f;
        // Pages that the settings button activates ahead of time while BUFFER_MODE is on;
        // InFocusMenu deactivates them again when this page regains focus.
        this.BUFFER_MODE_PAGE_NAME = new string[] { "SettingScreen", "SettingControlScreen" };
        this.BUFFER_MODE = true;
        this._noiseMC = new MovieClip[2];
        this._arrows = new List<MArrow>();
        // One flag per State value, cast to int as the index; it records whether that state's
        // one-time widget setup has already run.
        this._isStateInit = new bool[4];
        this._leftFingerID = -1;
        this._rightFingerID = -1;
        this._lastLeftFingerID = -1;
        this._lastRightFingerID = -1;
        this._markers = new List<GameScreen.MarkerInfo>();
        this._isListAchiReady = true;
        this._isListTutorialReady = true;
        this.keyPickUpBtnCanPress = true;
        this._Init();
    }
    /// <summary>
    /// The achievement queue is static, so every GameScreen instance shares it; an achievement
    /// queued while no instance is updating waits for the next one.
    /// </summary>
    static GameScreen() {
        GameScreen._queAchi = new Queue<GameScreen.QInfo>();
    }
    /// <summary>
    /// Loads the root clip with all timelines stopped and places the page at INIT_POSITION plus
    /// ALIGNMENT. It then enters PLAY, which builds the HUD widgets, and binds the localized
    /// labels.
    /// </summary>
    private void _Init() {
        this._mBase = this.CreateRootMC("GameScreen.swf", "GameScreen");
        this._mBase.stopAll();
        base.position = this.INIT_POSITION;
        base.AddScreen(base.position + this.ALIGNMENT);

        // On this level the pickup button is hidden, and _CheckTouch ignores the right finger.
        if (Helpers.IsLevel("Level_1_1")) {
            this.keyPickUpBtnCanPress = false;
        }
        
        // Must run before the text links below, because the PLAY frame has to be showing for those
        // paths to exist.
        this._SetState(GameScreen.State.PLAY);

        base.AddTextLink(this._mBase, "content/centerRightContainer/calibrateButton/content0/innerText", "calibrateUpperCase", "f0s18e0");
        base.AddTextLink(this._mBase, "content/centerRightContainer/calibrateButton/content1/innerText", "calibrateUpperCase", "f0s15e0");
        base.AddTextLink(this._mBase, "content/upLeftContainer/levelText", "level", "f0s24e0");
        base.AddTextLink(this._mBase, "content/upRightContainer/scoreText", "score", "f0s24e0");
        base.AddTextLink(this._mBase, "content/upRightContainer/highScoreText", "highScore", "f0s24e0");
        base.AddTextLink(this._mBase, "content/upLeftContainer/pause/pause/innerText", "pause", "f0s24e0");
    }
    /// <summary>
    /// Does nothing when the state is unchanged. Otherwise it jumps the root clip to the state's
    /// frame, refreshes that frame's buttons, looks up the shared containers again, and builds the
    /// frame's widgets on the first visit only.
    /// </summary>
    private void _SetState(GameScreen.State state) {
        if (this._state != state) {
            this._state = state;
            switch (state) {
                case GameScreen.State.PLAY:
                    // On the first switch to PLAY the pause and help buttons do not exist yet, so
                    // _MButtonFadeInAct skips them; the init block below creates them and fades
                    // them in itself.
                    this._mBase.gotoAndStop("state1");
                    this._MButtonFadeInAct("pauseButton");
                    this._MButtonFadeInAct("helpButton");
                    break;
                case GameScreen.State.PAUSE:
                    this._mBase.gotoAndStop("state2");
                    this._MButtonFadeInAct("playButton");
                    // Clearing both finger IDs drops any touch held when pausing, so the fingers
                    // must touch down again after resuming.
                    this._leftFingerID = -1;
                    this._rightFingerID = -1;
                    if (!boo.RuntimeServices.EqualityOperator(this._setCenter, null)) {
                        this._setCenter.gotoAndStop(0);
                    }
                    break;
                case GameScreen.State.HIDE:
                    this._mBase.gotoAndStop("state3");
                    break;
            }
            // These lookups run after the frame jump on every state change, so the references
            // match the frame now shown.
            this._arrowContainer = base.GET(this._mBase, "arrowContainer");
            this._markerContainer = base.GET(this._mBase, "markerContainer");
            this._achievementList = base.GET(this._mBase, "downCenterContainer/achi");
            base.SideTo(base.GET(this._mBase, "downCenterContainer"), PageGUI.Side.BOTTOM);
            // Setup below runs once per state. Returning to a state later only changes the frame
            // and fades buttons in again.
            if (!this._isStateInit[(int)(state)]) {
                this._isStateInit[(int)(state)] = true;
                MovieClip content = base.GET(this._mBase, "content");
                switch (state) {
                    case GameScreen.State.PLAY:
                        int scoreBest = base.app.GetScoreBest(base.app.GetNameLocationByNumber(base.app.targetLoadLocationNum), base.app.targetLoadLevelNum);
                        base.SideTo(base.GET(content, "centerLeftContainer"), PageGUI.Side.LEFT);
                        base.SideTo(base.GET(content, "centerRightContainer"), PageGUI.Side.RIGHT);
                        base.SideTo(base.GET(content, "upRightContainer"), PageGUI.Side.TOP_RIGHT);
                        base.SideTo(base.GET(content, "upLeftContainer"), PageGUI.Side.TOP_LEFT);
                        base.SideTo(base.GET(content, "upCenterContainer"), PageGUI.Side.TOP);
                        // The pickup button is created from its own clip and placed 15 units in
                        // from the bottom-right corner, measured to its centre, plus ALIGNMENT.
                        this._upButton = MButton.SafeCreate(GameScreen.CreateMovieClip(this.PathToSWF("GameScreen.swf"), "UpButton"), "upButton", this);
                        base.SetPos(this._upButton.mc, this.GetPointByScreen(new Vector2(this._stage.stageWidth - this._upButton.mc.width / 2 - 15.0f, this._stage.stageHeight - this._upButton.mc.height / 2 - 15.0f)) + this.ALIGNMENT);
                        // Shown only for joystick or accelerometer control, and only when pickup
                        // is allowed on this level.
                        this._upButton.mc.visible = (base.app.GetControl() == Control.Joystick || base.app.GetControl() == Control.Accelerometer) && this.keyPickUpBtnCanPress;
                        // Left inactive, so the button does not react to its own clicks;
                        // _RightFingerDown and _RightFingerUp drive it from touch input instead.
                        this._upButton.active = false;
                        content.addChild(this._upButton.mc);
                        MButton.SafeCreate(base.GET(content, "upLeftContainer/pauseButton"), "pauseButton", this, false, new Action<MButton,MouseEvent>(this._Event_PauseButton));
                        (this.GetElement("pauseButton") as MButton).FadeInAct();
                        MButton.SafeCreate(base.GET(content, "upLeftContainer/helpButton"), "helpButton", this, false, new Action<MButton,MouseEvent>(this._Event_HelpButton));
                        if (base.gui.IsTutorialActivate(true)) {
                            (this.GetElement("helpButton") as MButton).FadeInAct();
                        } else {
                            (this.GetElement("helpButton") as MButton).mc.visible = false;
                        }
                        this._joystick = MJoystick.SafeCreate(GameScreen.CreateMovieClip(this.PathToSWF("GameScreen.swf"), "Joystick"), "joystick", this);
                        this._joystick.mc.visible = base.app.GetControl() == Control.Joystick;
                        // Home position for the joystick: its centre sits 15 units in from the
                        // bottom-left corner. Both coordinates are rounded up to whole units, and
                        // _LeftFingerUp and ChangeMenuEvent return the joystick here.
                        this._startPositionJoystick = new Vector2(Mathf.Ceil(this._joystick.mc.width / 2 + 15.0f + this.ALIGNMENT.x), Mathf.Ceil(this._screen.y / BaseGUIManager.scale - this._joystick.mc.height / 2 - 15.0f + this.ALIGNMENT.y));
                        base.SetPos(this._joystick.mc, this._startPositionJoystick);
                        content.addChild(this._joystick.mc);
                        // The timeline gets the star thresholds from _GetProjectionStar as
                        // fractions of the level's time cost.
                        this._timeline = MTimeline.SafeCreate(base.GET(content, "upCenterContainer/timeline"), "timeline", this, false, this._GetProjectionStar());
                        base.GET(content, "upCenterContainer").visible = base.level.useLevelTimer;
                        // The best-score label only shows state2 when a best score above zero is
                        // stored for this location and level.
                        base.GET(content, "upRightContainer").gotoAndStop(scoreBest > 0 ? "state2" : "state1");
                        for (int i = 0; i < this._noiseMC.Length; i++) {
                            // Index 0 takes the left container's noise clip and index 1 the right
                            // one; the noise setter drives both to the same frame.
                            this._noiseMC[i] = base.GET(content, boo.RuntimeServices.op_Addition(i != 0 ? "centerRightContainer" : "centerLeftContainer", "/noise/n"));
                        }
                        base.GET(content, "centerLeftContainer").visible = base.level.isNoise;
                        base.GET(content, "centerRightContainer").visible = base.level.isNoise;
                        this._preyContainer = base.GET(content, "upCenterContainer/preyContainer");
                        this._highScore = (base.GET(content, "upRightContainer").getChildByName("highScore")) as TextField;
                        this._score = (base.GET(content, "upRightContainer").getChildByName("score")) as TextField;
                        this._time = (base.GET(content, "upCenterContainer").getChildByName("time")) as TextField;
                        this._time.visible = base.level.useLevelTimer;
                        if (!boo.RuntimeServices.EqualityOperator(this._highScore, null)) {
                            this._highScore.text = base.app.GetScoreBest(base.app.GetNameLocationByNumber(base.app.targetLoadLocationNum), base.app.targetLoadLevelNum).ToString();
                        }
                        // The fixed-joystick setting is cached here and re-read in ChangeMenuEvent
                        // after the settings page closes.
                        this._isFixedJoy = base.app.GetFixedJoy();
                        this._PreyContainerRefresh();
                        break;
                    case GameScreen.State.PAUSE:
                        MButton button = null;
                        MovieClip mBaseUpLeft = base.GET(content, "upLeftContainer");
                        MovieClip mBaseCenterRight = base.GET(content, "centerRightContainer");
                        MovieClip mBaseDownLeft = base.GET(content, "downLeftContainer");
                        MovieClip mBaseDownCenter = base.GET(content, "downCenterContainer");
                        base.SideTo(mBaseUpLeft, PageGUI.Side.TOP_LEFT);
                        base.SideTo(mBaseCenterRight, PageGUI.Side.RIGHT);
                        base.SideTo(mBaseDownCenter, PageGUI.Side.BOTTOM);
                        base.SideTo(mBaseDownLeft, PageGUI.Side.BOTTOM_LEFT);
                        // Each pause button is bound to its handler and faded in; the remove-ads
                        // and share buttons below are only shown or hidden.
                        button = MButton.SafeCreate(base.GET(mBaseUpLeft, "playButton"), "playButton", this, false, new Action<MButton,MouseEvent>(this._Event_PlayButton));
                        button.FadeInAct();
                        button = MButton.SafeCreate(base.GET(mBaseUpLeft, "replayButton"), "replayButton", this, false, new Action<MButton,MouseEvent>(this._Event_ReplayButton));
                        button.FadeInAct();
                        button = MButton.SafeCreate(base.GET(mBaseUpLeft, "menuButton"), "menuButton", this, false, new Action<MButton,MouseEvent>(this._Event_MenuButton));
                        button.FadeInAct();
                        button = MButton.SafeCreate(base.GET(mBaseUpLeft, "settingButton"), "settingButton", this, false, new Action<MButton,MouseEvent>(this._Event_SettingButton));
                        button.FadeInAct();
                        button = MButton.SafeCreate(base.GET(mBaseDownLeft, "removeADSButton"), "removeADSButton", this, false, new Action<MButton,MouseEvent>(this._Event_RemoveADSButton));
                        button.mc.visible = base.app.isRemoveAdsButtonVisible;
                        this.__Configure_REMOVEADS(this, button.mc);
                        button = MButton.SafeCreate(base.GET(mBaseDownLeft, "sharedButton"), "sharedButton", this, false, new Action<MButton,MouseEvent>(this._Event_SharedButton));
                        // The share button stays hidden when the plugin reports the Amazon Kids
                        // build.
                        button.mc.visible = !PluginTools.isAmazonKidsApp;
                        MButton.SafeCreate(base.GET(mBaseCenterRight, "calibrateButton"), "calibrateButton", this, false, new Action<MButton,MouseEvent>(this._Event_CalibrateButton));
                        this.GetElement("calibrateButton").mc.visible = base.app.GetControl() == Control.Accelerometer;
                        this._slider = MScrollBar.SafeCreate(base.GET(mBaseDownCenter, "slider"), "slider", this, false, new Action<MScrollBar>(this._Event_SensitivityScrollBar));
                        this._slider.up = new Action<MScrollBar>(this._Event_UpSensitivityScrollBar);
                        this._slider.down = new Action<MScrollBar>(this._Event_DownSensitivityScrollBar);
                        this._slider.leave = new Action<MScrollBar>(this._Event_LeaveSensitivityScrollBar);
                        this._slider.mc.visible = base.app.GetControl() == Control.Accelerometer || base.app.GetControl() == Control.Joystick;
                        // The slider is configured only when visible, because _ConfigSlider reads
                        // the sensitivity for the current control type.
                        if (this._slider.mc.visible) {
                            this._ConfigSlider();
                        }
                        (mBaseUpLeft.getChildByName("numLevel") as TextField).text =  boo.RuntimeServices.op_Addition(boo.RuntimeServices.op_Addition(base.app.targetLoadLocationNum, "-"), base.app.targetLoadLevelNum);
                        // The set-centre clip is held stopped at the middle of the stage (screen
                        // size divided by GUI scale). The calibrate button plays it and each later
                        // pause rewinds it.
                        this._setCenter = base.GET(content, "setCenter");
                        this._setCenter.stop();
                        this._setCenter.x = this._screen.x / BaseGUIManager.scale / 2;
                        this._setCenter.y = this._screen.y / BaseGUIManager.scale / 2;
                        break;
                    case GameScreen.State.HIDE:
                        break;
                }
            }
        }
    }
    /// <summary>
    /// The three slider callbacks block camera exploring while the slider is pressed and unblock it
    /// on release or leave, so dragging the slider does not also move the camera.
    /// </summary>
    private void _Event_UpSensitivityScrollBar(MScrollBar m) {
        CameraHandler.isBlockExplore = false;
    }
    private void _Event_DownSensitivityScrollBar(MScrollBar m) {
        CameraHandler.isBlockExplore = true;
    }
    private void _Event_LeaveSensitivityScrollBar(MScrollBar m) {
        CameraHandler.isBlockExplore = false;
    }
    /// <summary>
    /// Writes the slider's value to the sensitivity of the active control type only. Other control
    /// types are ignored, as is a null slider.
    /// </summary>
    private void _Event_SensitivityScrollBar(MScrollBar m) {
        if (!boo.RuntimeServices.EqualityOperator(this._slider, null) && (base.app.GetControl() == Control.Accelerometer || base.app.GetControl() == Control.Joystick)) {
            if (base.app.GetControl() == Control.Accelerometer) {
                base.app.SetBaseAccSensitivity01(this._slider.val);
            }
            if (base.app.GetControl() == Control.Joystick) {
                base.app.SetBaseJoySensitivity01(this._slider.val);
            }
        }
    }
    /// <summary>
    /// Returns {two-star, three-star, 1}: each factor is (star score minus the maximum score from
    /// prey) divided by timeForLevel × timeCostScore. Example: n2 = 1000, maxScoreFromPrey = 600,
    /// 60 s at cost 10 gives 400/600 ≈ 0.667. The third entry is the same product divided by
    /// itself, which is 1 whenever the product is nonzero.
    /// </summary>
    private float[] _GetProjectionStar() {
        float twoStarFactor, threeStarFactor;

        float timeCostScore = base.level.timeForLevel * LevelManager.timeCostScore;

        twoStarFactor = (base.level.starScore.n2 - base.level.maxScoreFromPrey) / timeCostScore;
        threeStarFactor = (base.level.starScore.n3 - base.level.maxScoreFromPrey)  / timeCostScore;

        return new float[] {twoStarFactor, threeStarFactor, base.level.timeForLevel * LevelManager.timeCostScore / timeCostScore};
    }
    /// <summary>
    /// The ContainsElement check lets this be called before the named button has been created.
    /// </summary>
    private void _MButtonFadeInAct(string elementName) {
        if (base.ContainsElement(elementName)) {
            (this.GetElement(elementName) as MButton).FadeInAct();
        }
    }
    /// <summary>
    /// Rebuilds the chicken icons only when their count differs from the level's total, then sets
    /// each icon to caught or free. Icons are centred on the container; for 4 chickens spaced 40
    /// apart the offset is 60, giving x = -60, -20, 20, 60.
    /// </summary>
    private void _PreyContainerRefresh() {
        MovieClip itemMC = null;
        bool redraw = false;
        if (this._preyContainer.numChildren != base.level.GetTotalChickens()) {
            redraw = true;
            while (this._preyContainer.numChildren > 0) {
                this._preyContainer.removeChildAt(0);
            }
            
            float x = this.CHICKEN_SPACE_X * (base.level.GetTotalChickens() - 1) / 2;
            for (int i = 0; i < base.level.GetTotalChickens(); i++) {
                itemMC = PageGUI.CreateMovieClip(this.PathToSWF("GameScreen.swf"), "Chicken");
                itemMC.x = Mathf.Ceil(this.CHICKEN_SPACE_X * i - x);
                this._preyContainer.addChild(itemMC);
            }
        }
        for (int i = 0; i < this._preyContainer.numChildren; i++) {
            itemMC = this._preyContainer.getChildAt(i) as MovieClip;
            if (i < base.level.GetCatchChickens()) {
                // Only an icon that was still free before this call plays the catch animation;
                // freshly built icons jump straight to their last frame.
                if (itemMC.currentLabel == "state1" && !redraw) {
                    base.PlayFromTo(itemMC, "state2", "_END", true);
                } else {
                    itemMC.gotoAndStop(itemMC.getTotalFrames());
                }
            } else {
                itemMC.gotoAndStop("state1");
            }
        }
    }
    /// <summary>
    /// Formats the ceiling of the current level time as "MM : SS", dropping the minutes part when
    /// it is zero. Examples: 125.3 rounds up to 126 and gives "02 : 06", 45 gives "45", and 605
    /// gives "10 : 05".
    /// </summary>
    private string _GetTimeLeftToString() {
        int totalSeconds = (int)Mathf.Ceil(base.level.GetCurrentTime());
        // totalSeconds / 60 is already integer division, so the floor does not change the value.
        int minutes = Mathf.FloorToInt(totalSeconds / 60);
        int seconds = totalSeconds % 60;
        string res = String.Empty;
        if (minutes < 10) {
            if (minutes > 0) {
                res =  boo.RuntimeServices.op_Addition(boo.RuntimeServices.op_Addition("0", minutes.ToString()), " : ");
            } else {
                res = String.Empty;
            }
        } else {
            res =  boo.RuntimeServices.op_Addition( minutes.ToString(), " : ");
        }
        return  boo.RuntimeServices.op_Addition(boo.RuntimeServices.op_Addition(res, seconds < 10 ? "0" : string.Empty), seconds.ToString());
    }
    /// <summary>
    /// Does nothing unless this page is the current GUI state. The queues are served even in HIDE,
    /// but state tracking, HUD text, touch and markers only run outside HIDE.
    /// </summary>
    public override void Extern_Update() {
        base.Extern_Update();
        if (base.isNowMyState) {
            this._Achi_Update();
            this._Tutorial_Update();
            // _State_Update is skipped in HIDE, so HIDE lasts until code sets PLAY explicitly, as
            // _Anim_HideTutorialEnd does.
            if (this._state != GameScreen.State.HIDE) {
                this._State_Update();
                // The time text is rebuilt only when the rounded-up second changes, not every
                // frame.
                if (this._time.visible && this._shownTime != Mathf.Ceil(base.level.GetCurrentTime())) {
                    this._shownTime = (int)Mathf.Ceil(base.level.GetCurrentTime());
                    this._time.text = this._GetTimeLeftToString();
                }
                this._score.text = base.level.score.ToString();
                if (base.level.isNoise) {
                    noise = base.level.noise;
                }
                if (base.level.useLevelTimer) {
                    // The timeline value is current time over level time; for example, 30 of 60
                    // seconds gives 0.5.
                    this._timeline.val = base.level.GetCurrentTime() / base.level.timeForLevel;
                }
                if (this._state == GameScreen.State.PLAY) {
                    this._CheckTouch();
                }
                if (!boo.RuntimeServices.EqualityOperator(this._timeline, null)) {
                    this._timeline.Extern_Update();
                }
                this._AlarmState_Update();
                this._Marker_Update();
                this._Arrow_Update();
            }
        }
    }
    /// <summary>
    /// Both short overloads forward to the full form with no second target; the first also passes
    /// an empty text key.
    /// </summary>
    public override MArrow AddArrow(Transform target1, MArrow.OptionTarget optionTarget, MArrow.OptionDraw optionDraw) {
        return this.AddArrow(target1, null, string.Empty, optionTarget, optionDraw);
    }
    public override MArrow AddArrow(Transform target1, string text, MArrow.OptionTarget optionTarget, MArrow.OptionDraw optionDraw) {
        return this.AddArrow(target1, null, text, optionTarget, optionDraw);
    }
    /// <summary>
    /// Each arrow gets its own empty clip inside arrowContainer and is tracked in _arrows.
    /// _Arrow_Update updates it and removes it once its target is gone.
    /// </summary>
    public override MArrow AddArrow(Transform target1, Transform target2, string text, MArrow.OptionTarget optionTarget, MArrow.OptionDraw optionDraw) {
        MovieClip arrowMC = GameScreen.CreateMovieClip(this.PathToSWF("GameScreen.swf"), "Empty");
        base.GET(this._mBase, "arrowContainer").addChild(arrowMC);
        MArrow arrow = MArrow.SafeCreate(arrowMC, "Arrow", this);
        arrow.target1 = target1;
        arrow.target2 = target2;
        arrow.optionTarget = optionTarget;
        arrow.optionDraw = optionDraw;
        arrow.textKey = text;
        this._arrows.Add(arrow);
        return arrow;
    }
    /// <summary>
    /// Disposes the arrow, detaches its clip when it still has a parent, and stops tracking it.
    /// </summary>
    public override void RemoveArrow(MArrow arrow) {
        arrow.Dispose();
        if (!boo.RuntimeServices.EqualityOperator( arrow.mc.parent, null)) {
            arrow.mc.parent.removeChild( arrow.mc);
        }
        this._arrows.Remove(arrow);
    }
    public override bool arrowVisible {
        get {
            return this._arrowVisible;
        }
        set {
            // Only arrows already in the list are updated when the flag changes.
            if (this._arrowVisible != value) {
                this._arrowVisible = value;
                for (int i = 0; i < this._arrows.Count; i++) {
                    this._arrows[i].mc.visible = value;
                }
            }
        }
    }
    /// <summary>
    /// Any pause or explore mode shows the pause frame; otherwise the play frame. Because _SetState
    /// ignores repeats, calling this every frame costs only the comparison.
    /// </summary>
    private void _State_Update() {
        if (base.app.isPause || base.app.isExplore) {
            this._SetState(GameScreen.State.PAUSE);
        } else {
            this._SetState(GameScreen.State.PLAY);
        }
    }

    private void _Arrow_Update() {
        for (int i = 0; i < this._arrows.Count; i++) {
            if (this._arrows[i].isNullTarget) {
                // The i-- makes the loop revisit this index, which now holds the next arrow after
                // the removal.
                this.RemoveArrow(this._arrows[i--]);
                continue;
            }
            this._arrows[i].Extern_Update();
        }
    }
    private void _Achi_Update() {
        // At most one achievement starts per frame, and only after the previous one's hide
        // animation has set _isListAchiReady.
        if (GameScreen._queAchi.Count > 0 && this._isListAchiReady) {
            this._ShowAchi(GameScreen._queAchi.Dequeue());
        }
    }
    private void _Tutorial_Update() {
        // The game is held paused while tutorial tips are waiting or one is still on screen.
        if (this._queTutorial.Count > 0 || !this._isListTutorialReady) {
            if (!base.app.isPause) {
                base.app.PauseGame();
            }
        }
        if (this._queTutorial.Count > 0 && this._isListTutorialReady) {
            this._ShowTutorial(this._queTutorial.Dequeue());
        }
    }
    /// <summary>
    /// True only while a tip is fully shown and waiting for a click: the listener is added when the
    /// fade-in ends and removed on click.
    /// </summary>
    public override bool IsTutorial() {
        return !boo.RuntimeServices.EqualityOperator(this._tips, null) && this._tips.hasEventListener(MouseEvent.CLICK);
    }
    /// <summary>
    /// Shows one tip: switches to explore mode and the HIDE frame, fades in the tips panel with the
    /// queued text, shows a random fox frame from 1 to 3 (the upper bound of Random.Range for ints
    /// is exclusive) and queues the voice clips. It marks the list busy until the fade-out
    /// finishes.
    /// </summary>
    private void _ShowTutorial(GameScreen.QInfo info) {
        base.app.ExploreGame();
        this._SetState(GameScreen.State.HIDE);
        base.SideTo(base.GET(this._mBase, "downLeftContainer"), PageGUI.Side.BOTTOM_LEFT);
        this._tips = base.GET(this._mBase, "downLeftContainer/tips");
        base.PlayFromTo(this._tips, "fadeIn", "normal", new Action<System.Object>(this._Anim_ShowTutorialEnd));
        base.LocSet(base.GETT(this._tips, "content/head"), info.head, "f0s36e0");
        base.LocSet(base.GETT(this._tips, "content/body/txt"), info.body, "f1s27e0");
        MButton.SafeCreate(base.GET(this._tips, "content/okButton"), "okTipsButton", this, false, new Action<MButton,MouseEvent>(this._Event_OkTipsButton));
        (this.GetElement("okTipsButton") as MButton).FadeInAct();
        base.GET(this._tips, "foxy").gotoAndStop(UnityEngine.Random.Range(1, 4));
        Managers.GetAss().PlaySoundVoiceQueue(info.sound);
        this._isListTutorialReady = false;
        base.PlaySoundSfx("Sounds/sfx/effects/swish1_wav");
    }
    private void _Event_OkTipsButton(MButton m, MouseEvent e) {
    }
    /// <summary>
    /// Closes the current tip as if it were clicked, but only once it has finished fading in.
    /// </summary>
    public override void CloseTips() {
        if (this._tips.hasEventListener(MouseEvent.CLICK)) {
            this._Event_TipsClick(null);
        }
    }
    private void _Anim_ShowTutorialEnd(System.Object obj) {
        this._tips.addEventListener(MouseEvent.CLICK, new Action<MouseEvent>(this._Event_TipsClick));
    }
    /// <summary>
    /// Removing the listener first stops a second click during the fade-out from starting the
    /// fade-out again.
    /// </summary>
    private void _Event_TipsClick(MouseEvent e) {
        if (this._tips.hasEventListener(MouseEvent.CLICK)) {
            this._tips.removeEventListener(MouseEvent.CLICK, new Action<MouseEvent>(this._Event_TipsClick));
        }
        base.PlayFromTo(this._tips, "fadeOut", "_END", new Action<System.Object>(this._Anim_HideTutorialEnd));
    }
    /// <summary>
    /// Resumes play only when no more tips are queued; otherwise the next _Tutorial_Update shows
    /// the next tip while the game stays paused.
    /// </summary>
    private void _Anim_HideTutorialEnd(System.Object obj) {
        this._isListTutorialReady = true;
        if (this._queTutorial.Count == 0) {
            base.app.StartGame();
            this._SetState(GameScreen.State.PLAY);
        }
    }
    /// <summary>
    /// After the achievement shows, it plays from state3 to state4, then marks the list ready for
    /// the next queued achievement.
    /// </summary>
    private void _Anim_ShowAchiEnd(System.Object obj) {
        base.PlayFromTo(this._achievementList, "state3", "state4", true, new Action<MovieClip>(this._Anim_HideAchiEnd));
    }
    private void _Anim_HideAchiEnd(MovieClip arg) {
        this._isListAchiReady = true;
    }
    /// <summary>
    /// Places an edge marker for each tracked object that is off screen. The screen position is
    /// flipped to a top-left origin and tested against the screen size; on-screen targets hide
    /// their marker. Markers in one corner stack diagonally, one SPACE_POOL_MARKER step each: the
    /// third bottom-left marker lands at (20, stageHeight - 20). Slots 0–3 count markers in the
    /// bottom-left, bottom-right, top-left and top-right corners.
    /// </summary>
    private void _Marker_Update() {
        Camera cam = base.gui.mainCamera;
        int[] count = new int[4];
        int i = 0;
        for (i = 0; i < this._markers.Count; i++) {
            // Unity reports a destroyed GameObject as null here, so markers whose target was
            // destroyed are disposed and dropped; the i-- revisits the shifted index.
            if (this._markers[i].target == null) {
                this._markers[i].Dispose();
                this._markers.RemoveAt(i--);
                continue;
            }
            // Markers whose clip is not on a stage are skipped, since the placement below reads
            // the stage size.
            if (boo.RuntimeServices.EqualityOperator(this._markers[i].mc.stage, null)) {
                continue;
            }
            Vector2 vp = cam.WorldToScreenPoint(this._markers[i].transform.position);
            vp = new Vector2(vp.x, this._screen.y - vp.y);

            bool ytop = vp.y < 0;
            bool ybottom = vp.y > this._screen.y;
            bool xmax = vp.x > this._screen.x;
            bool xmin = vp.x < 0;

            // The edge tests above use screen pixels; from here on positions are in stage units,
            // as are the stage sizes used for placement.
            vp = this.GetPointByScreen(vp);

            if (ybottom) {
                if (xmin) {
                    this.SetMarker(this._markers[i].mc, 45f, Vector2.zero + new Vector2(0, this._markers[i].mc.stage.stageHeight) + new Vector2(this.SPACE_POOL_MARKER, -this.SPACE_POOL_MARKER) * (count[0]++));
                } else if (xmax) {
                    this.SetMarker(this._markers[i].mc, 315f,new Vector2(this._markers[i].mc.stage.stageWidth, this._markers[i].mc.stage.stageHeight) + new Vector2(-this.SPACE_POOL_MARKER, -this.SPACE_POOL_MARKER) * (count[1]++));
                } else {
                    this.SetMarker(this._markers[i].mc, 0, new Vector2(vp.x, this._markers[i].mc.stage.stageHeight));
                }
            } else if (ytop) {
                if (xmin) {
                    this.SetMarker(this._markers[i].mc, 135, Vector2.zero + new Vector2(0, 0) + new Vector2(this.SPACE_POOL_MARKER, this.SPACE_POOL_MARKER) * (count[2]++));
                } else if (xmax) {
                    this.SetMarker(this._markers[i].mc, 225f, new Vector2(this._markers[i].mc.stage.stageWidth, 0) + new Vector2(-this.SPACE_POOL_MARKER, this.SPACE_POOL_MARKER) * (count[3]++));
                } else {
                    this.SetMarker(this._markers[i].mc, 180f, new Vector2(vp.x, 0));
                }
            } else {
                // Targets that are only off to the side are pinned to the left or right edge at
                // their own height, with no stacking.
                if (xmin) {
                    this.SetMarker(this._markers[i].mc, 90, new Vector2(0, vp.y));
                } else if (xmax) {
                    this.SetMarker(this._markers[i].mc, 270f, new Vector2(this._markers[i].mc.stage.stageWidth, vp.y));
                } else {
                    this._markers[i].mc.visible = false;
                }
            }
        }
    }
    public override void SetMarker(MovieClip mc, float rot, Vector2 pos) {
        mc.visible = true;
        mc.rotation = rot;
        base.SetPos(mc, pos);
    }
    /// <summary>
    /// The setter maps the value to a frame of the noise clips and writes it only when the value
    /// changes. Example: 0.5 on a 60-frame clip gives frame 30, set on both the left and right
    /// clips.
    /// </summary>
    public override float noise {
        get {
            return this._noise;
        }
        set {
            if (this._noise != value) {
                this._noise = value;
                int frame = Mathf.RoundToInt(this._noise * this._noiseMC[0].getTotalFrames());
                for (int i = 0; i < this._noiseMC.Length; i++) {
                    this._noiseMC[i].setFrame(frame);
                }
            }
        }
    }
    /// <summary>
    /// Turns tutorials on, pauses and hides the HUD, and stops any voice clip still playing.
    /// </summary>
    private void _Event_HelpButton(MButton m, MouseEvent e) {
        base.gui.TutorialActivate(true);
        base.app.PauseGame();
        this._SetState(GameScreen.State.HIDE);
        Managers.GetAss().StopSoundVoiceQueue();
    }
    /// <summary>
    /// The switch to the pause frame comes from the next _State_Update, which sees the explore
    /// flag; the delayed callback does nothing.
    /// </summary>
    private void _Event_PauseButton(MButton m, MouseEvent e) {
        base.LateCall(0.2f, new Action<System.Object>(this._Event_AnimPauseButtonEnd));
        base.app.ExploreGame();
    }
    /// <summary>
    /// After PlayGame, the next _State_Update returns to PLAY once neither the pause nor the
    /// explore flag is set.
    /// </summary>
    private void _Event_PlayButton(MButton m, MouseEvent e) {
        m.FadeOut();
        base.LateCall(0.2f, new Action<System.Object>(this._Event_AnimPlayButtonEnd));
        base.app.PlayGame();
    }
    private void _Event_ReplayButton(MButton m, MouseEvent e) {
        base.app.RestartScene();
    }
    private void _Event_MenuButton(MButton m, MouseEvent e) {
        base.app.LoadScene(this.SCENE_MENU_NAME);
    }
    /// <summary>
    /// In buffer mode the settings pages are activated first, and the GUI state changes one step
    /// later through GapCall; without buffer mode it changes at once.
    /// </summary>
    private void _Event_SettingButton(MButton m, MouseEvent e) {
        if (this.BUFFER_MODE) {
            for (int i = 0; i < this.BUFFER_MODE_PAGE_NAME.Length; i++) {
                if (!base.gui.IsPage(this.BUFFER_MODE_PAGE_NAME[i])) {
                    base.gui.ActivatePage(this.BUFFER_MODE_PAGE_NAME[i]);
                }
            }
            base.GapCall(new Action<System.Object>(this._Event_SetState));
        } else {
            this._Event_SetState(null);
        }
    }
    private void _Event_SharedButton(MButton m, MouseEvent e) {
        SharePlugin.Share(Localization.Get("shared", "http://game.example/share"), false);
    }
    private void _Event_RemoveADSButton(MButton m, MouseEvent e) {
        if (!base.app.isAdsRemoved) {
            // A remove-ads purchase message is created only while ads are still active;
            // _BuySuccess hides the button when the purchase succeeds.
            new MessageBuyIAP("remove_ads");
        }
    }
    private void _Event_SetState(System.Object obj) {
        base.gui.state = "SettingScreen";
    }
    /// <summary>
    /// Runs on focus changes. When this page becomes current again, the settings pages activated by
    /// the settings button are deactivated.
    /// </summary>
    public override void InFocusMenu(string state) {
        base.InFocusMenu(state);
        if (base.isNowMyState && this.BUFFER_MODE) {
            for (int i = 0; i < this.BUFFER_MODE_PAGE_NAME.Length; i++) {
                if (base.gui.IsPage(this.BUFFER_MODE_PAGE_NAME[i])) {
                    base.gui.DeactivatePage(base.gui.GetPage(this.BUFFER_MODE_PAGE_NAME[i]));
                }
            }
        }
    }
    /// <summary>
    /// Stores the current device angle as the base angle, plays the centring animation, and creates
    /// a change-option message.
    /// </summary>
    private void _Event_CalibrateButton(MButton m, MouseEvent e) {
        Managers.GetApp().SetBaseGameAngle();
        if (!boo.RuntimeServices.EqualityOperator(this._setCenter, null)) {
            base.PlayFromTo(this._setCenter, "_START", "_END");
        }
        new MessageChangeOption();
    }
    private void _Event_AnimPauseButtonEnd(System.Object arg) {
    }
    private void _Event_AnimPlayButtonEnd(System.Object arg) {
    }
    public override Vector2 joystickPos {
        get {
            // Returns zero before the joystick exists; otherwise the joystick's current factor.
            return boo.RuntimeServices.EqualityOperator(this._joystick, null) ? Vector2.zero : this._joystick.factor;
        }
    }
    private void __Configure_REMOVEADS(PageGUI page, MovieClip removeads) {
        LocationScreen.__Configure_HACK_BUTTON(page, removeads, "removeAds", "label/innerText", "f0s24e0");
    }
    /// <summary>
    /// Each frame: claims a free left or right finger from touches that begin in the reaction area,
    /// releases a finger when its touch ends or is cancelled, and records the right finger's
    /// movement. It then turns changes against last frame's IDs into finger down and up events. The
    /// last IDs are saved at the end, so a finger that begins and ends in the same frame gives no
    /// event.
    /// </summary>
    private void _CheckTouch() {
        var rightFingerDelta = new Vector2();
        if (Input.touchCount > 0) {
            {
                UnityEngine.Touch[] touches = Input.touches;
                int count = touches.Length;
                for (int i = 0; i < count; i++) {
                    UnityEngine.Touch touch = touches[i];
                    if (this.FRAME_REACT_GUI.Contains(touch.position)) {
                        // The half is chosen by where the touch began; a claimed finger keeps its
                        // role even after crossing the middle of the screen.
                        if (touch.position.x < this._screen.x / 2) {
                            if (touch.phase == UnityEngine.TouchPhase.Began && this._leftFingerID == -1) {
                                this._leftFingerID = touch.fingerId;
                            }
                        } else {
                            if (touch.phase == UnityEngine.TouchPhase.Began && this._rightFingerID == -1) {
                                this._rightFingerID = touch.fingerId;
                            }
                        }
                    }
                    if (touch.phase == UnityEngine.TouchPhase.Ended || touch.phase == UnityEngine. TouchPhase.Canceled) {
                        if (this._leftFingerID == touch.fingerId) {
                            this._leftFingerID = -1;
                        }
                        if (this._rightFingerID == touch.fingerId) {
                            this._rightFingerID = -1;
                        }
                    }
                    if (this._rightFingerID == touch.fingerId) {
                        rightFingerDelta = touch.deltaPosition;
                    }
                }
            }
        }
        // Down and up events fire only on a change of ID; move events fire every frame while a
        // finger is held.
        if (this._leftFingerID != this._lastLeftFingerID) {
            if (this._leftFingerID == -1) {
                this._LeftFingerUp();
            } else {
                this._LeftFingerDown();
            }
        }
        if (this._leftFingerID != -1) {
            this._LeftFingerMove();
        }
        // When pickup is off for the level, right-finger IDs may still be claimed, but no pickup
        // events are raised.
        if (this.keyPickUpBtnCanPress)
        {
            if (this._rightFingerID != this._lastRightFingerID)
            {
                if (this._rightFingerID == -1)
                {
                    this._RightFingerUp();
                }
                else
                {
                    this._RightFingerDown();
                }
            }
            if (this._rightFingerID != -1)
            {
                this._RightFingerMove(rightFingerDelta);
            }
            if (this._rightFingerID != -1)
            {
                // Releases the pickup when the right finger moves more than AREA_UPBUTTON units
                // from the button's position, even though the touch is still down.
                Vector2 pos = this.GetPointByScreen(this._GetInputPosition(this._rightFingerID));
                if ((new Vector2(this._upButton.mc.x, this._upButton.mc.y) - pos).magnitude > this.AREA_UPBUTTON)
                {
                    this._RightFingerUp();
                    this._rightFingerID = -1;
                }
            }
        }
        // The IDs from this frame become the reference for detecting changes next frame.
        this._lastLeftFingerID = this._leftFingerID;
        this._lastRightFingerID = this._rightFingerID;
    }
    /// <summary>
    /// A floating joystick jumps under the finger; a fixed one stays at its home position.
    /// </summary>
    private void _LeftFingerDown() {
        Vector2 pos = this.GetPointByScreen(this._GetInputPosition(this._leftFingerID));
        this._joystick.mc.visible = base.app.GetControl() == Control.Joystick;
        this.isJoystickPressed = true;
        if (!this._isFixedJoy) {
            this._joystick.mc.x = pos.x + this.ALIGNMENT.x;
            this._joystick.mc.y = pos.y + this.ALIGNMENT.y;
        }
    }
    /// <summary>
    /// Moves the stick toward the finger and sends the resulting factor every frame while the left
    /// finger is held.
    /// </summary>
    private void _LeftFingerMove() {
        Vector2 pos = this.GetPointByScreen(this._GetInputPosition(this._leftFingerID));
        this._joystick.SetPosition(pos);
        new MessageSetStateJoystick(this._joystick.factor, this._isFixedJoy);
    }
    /// <summary>
    /// Returns the stick to rest and sends its rest factor, so movement stops. The stick stays
    /// visible only when it is fixed and joystick control is active.
    /// </summary>
    private void _LeftFingerUp() {
        this._joystick.mc.visible = this._isFixedJoy && base.app.GetControl() == Control.Joystick;
        this._joystick.ResetPosition();
        this.isJoystickPressed = false;
        new MessageSetStateJoystick(this._joystick.factor, this._isFixedJoy);
    }
    /// <summary>
    /// Only a visible pickup button responds: it sends the click message, moves the button under
    /// the finger and makes it fully opaque.
    /// </summary>
    private void _RightFingerDown() {
        if (!boo.RuntimeServices.EqualityOperator(this._upButton, null) && this._upButton.mc.visible) {
            new MessageOnPickupBtnClick();
            this.isPickupBtnPressed = true;
            this._upButton.Down();
            Vector2 pos = this.GetPointByScreen(this._GetInputPosition(this._rightFingerID));
            this._upButton.mc.x = pos.x + this.ALIGNMENT.x;
            this._upButton.mc.y = pos.y + this.ALIGNMENT.y;
            Color cT = this._upButton.mc.colorTransform;
            cT.a = 1f;
            this._upButton.mc.colorTransform = cT;
        }
    }
    /// <summary>
    /// Adds twice the touch delta, then decays the total by 95% per second of frame time. At a 0.02
    /// s frame it keeps 98.1% of its value.
    /// </summary>
    private void _RightFingerMove(Vector2 delta) {
        this._deltaVector += delta * 2;
        this._deltaVector -= this._deltaVector * 0.95f * UnityEngine.Time.deltaTime;
    }

    /// <summary>
    /// Decides the throw from the swipe built up since the press, then releases the button and dims
    /// it to 40% opacity.
    /// </summary>
    private void _RightFingerUp() {
        if (!boo.RuntimeServices.EqualityOperator(this._upButton, null) && this._upButton.mc.visible) {
            this.isPickupBtnPressed = false;
            this._CheckThrowItem();
            this._upButton.Release();
            Color cT = this._upButton.mc.colorTransform;
            cT.a = 0.4f;
            this._upButton.mc.colorTransform = cT;
        }
    }
    /// <summary>
    /// Returns the finger's position with y flipped to a top-left origin. If the finger is not
    /// found, the result is (0, screen height).
    /// </summary>
    private Vector2 _GetInputPosition(int id) {
        Vector2 touchPosition = Vector2.zero;
        for (int i = 0; i < Input.touches.Length; i++) {
            if (Input.GetTouch(i).fingerId == id) {
                touchPosition = Input.GetTouch(i).position;
                break;
            }
        }
        return new Vector2(touchPosition.x, this._screen.y - touchPosition.y);
    }
    /// <summary>
    /// The axis with the larger swipe wins; beyond 40 units it throws along that axis's sign,
    /// otherwise the item is dropped with a zero direction. Example: (60, -10) gives (1, 0, 0), and
    /// (20, 30) gives zero. The swipe total is cleared after each release.
    /// </summary>
    private void _CheckThrowItem() {
        if (this._deltaVector != Vector2.zero) {
            if (Mathf.Abs(this._deltaVector.x) > Mathf.Abs(this._deltaVector.y)) {
                if (Mathf.Abs(this._deltaVector.x) > 40) {
                    new MessageOnPickupBtnRelease(new Vector3(Mathf.Sign(this._deltaVector.x), 0,0));
                    base.PlaySoundSfx("sfx/effects/swish2_wav");
                } else {
                    new MessageOnPickupBtnRelease(Vector3.zero);
                }
            } else {
                if (Mathf.Abs(this._deltaVector.y) > 40) {
                    new MessageOnPickupBtnRelease(new Vector3(0,Mathf.Sign(this._deltaVector.y),0));
                    base.PlaySoundSfx("sfx/effects/swish2_wav");
                } else {
                    new MessageOnPickupBtnRelease(Vector3.zero);
                }
            }
            this._deltaVector = Vector2.zero;
        } else {
            new MessageOnPickupBtnRelease(Vector3.zero);
        }
    }
    /// <summary>
    /// When this page becomes current again, it re-enters explore mode and re-applies every setting
    /// that may have changed while away: fixed joystick, control type, sensitivity, language and
    /// the tutorial flag. Leaving the page blocks camera exploring.
    /// </summary>
    public override void ChangeMenuEvent(string state) {
        if (base.isNowMyState) {
            Managers.GetApp().ExploreGame();
            this._isFixedJoy = base.app.GetFixedJoy();
            CameraHandler.isBlockExplore = false;
            if (base.ContainsElement("calibrateButton")) {
                this.GetElement("calibrateButton").mc.visible = base.app.GetControl() == Control.Accelerometer;
            }
            if (base.ContainsElement("joystick")) {
                MJoystick joy = this.GetElement("joystick") as MJoystick;
                if (base.app.GetControl() == Control.Joystick) {
                    joy.mc.visible = this._isFixedJoy;
                    if (this._isFixedJoy) {
                        base.SetPos(joy.mc, this._startPositionJoystick);
                    }
                } else {
                    joy.mc.visible = false;
                }
            }
            if (base.ContainsElement("upButton")) {
                MovieClip upButtonMC = this.GetElement("upButton").mc;
                // The visibility rule is written to the pickup button's own clip and then copied
                // to the clip registered under the element name.
                bool upButtonVisible = this._upButton.mc.visible = (base.app.GetControl() == Control.Joystick || base.app.GetControl() == Control.Accelerometer) && this.keyPickUpBtnCanPress;
                upButtonMC.visible = upButtonVisible;
                (this.GetElement("upButton") as MButton).Up();
            }
            if (!boo.RuntimeServices.EqualityOperator(this._slider, null)) {
                this._slider.mc.visible = base.app.GetControl() == Control.Accelerometer || base.app.GetControl() == Control.Joystick;
                this._ConfigSlider();
            }
            for (int i = 0; i < this._arrows.Count; i++) {
                if (!boo.RuntimeServices.EqualityOperator(this._arrows[i], null)) {
                    this._arrows[i].RefreshLocalizationText();
                }
            }
            MovieClipGUI helpButton = this.GetElement("helpButton");
            if (!boo.RuntimeServices.EqualityOperator(helpButton, null)) {
                helpButton.mc.visible = base.gui.IsTutorialActivate(true);
            }
            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android && base.ContainsElement("removeADSButton")) {
                this.__Configure_REMOVEADS(this, this.GetElement("removeADSButton").mc);
            }
        } else {
            CameraHandler.isBlockExplore = true;
        }
    }
    /// <summary>
    /// Loads the stored sensitivity and label for the active control type; nothing changes while
    /// the slider is hidden.
    /// </summary>
    public override void _ConfigSlider() {
        if (this._slider.mc.visible) {
            if (base.app.GetControl() == Control.Accelerometer) {
                this._slider.val = base.app.GetBaseAccSensitivity01();
                base.LocSet(base.GETT(this._slider.mc, "innerText"), "accSensitivity", "f0s24e0");
            }
            if (base.app.GetControl() == Control.Joystick) {
                this._slider.val = base.app.GetBaseJoySensitivity01();
                base.LocSet(base.GETT(this._slider.mc, "innerText"), "joystickSensitivity", "f0s24e0");
            }
        }
    }
    /// <summary>
    /// The marker clip is created at once inside markerContainer; _Marker_Update positions it each
    /// frame.
    /// </summary>
    public override void AddMarker(GameObject go, GameScreen.MarkerInfo.MarkedType mt) {
        this._markers.Add(new GameScreen.MarkerInfo(this, this._markerContainer, go, mt));
    }
    /// <summary>
    /// Removes only the first marker found for the object.
    /// </summary>
    public override void DeleteMarker(GameObject go) {
        for (int i = 0; i < this._markers.Count; i++) {
            if (this._markers[i].target == go) {
                this._markers[i].Dispose();
                this._markers.RemoveAt(i);
                break;
            }
        }
    }
    /// <summary>
    /// Only scores of exactly 200 and 400 have a popup; any other score shows nothing.
    /// </summary>
    public override void AnimAtObjectPosition(Vector3 pos, float score) {
        if (score == 200f) {
            this.AnimAtObjectPosition(pos, GameScreen.AnimAtObjectType.SCORE_200);
        } else if (score == 400f) {
            this.AnimAtObjectPosition(pos, GameScreen.AnimAtObjectType.SCORE_400);
        }
    }
    /// <summary>
    /// Converts the world point to stage units (top-left origin, divided by GUI scale), then plays
    /// the score popup there once. _Anim_EndScore removes it at the end.
    /// </summary>
    public override void AnimAtObjectPosition(Vector3 pos, GameScreen.AnimAtObjectType type) {
        MovieClip mc = null;
        Vector2 newpos = base.gui.mainCamera.WorldToScreenPoint(pos);
        newpos = new Vector2(newpos.x, this._screen.y - newpos.y) / BaseGUIManager.scale;
        switch (type) {
            case GameScreen.AnimAtObjectType.SCORE_200:
                mc = GameScreen.CreateMovieClip(this.PathToSWF("GameScreen.swf"), "Score200");
                break;
            case GameScreen.AnimAtObjectType.SCORE_400:
                mc = GameScreen.CreateMovieClip(this.PathToSWF("GameScreen.swf"), "Score400");
                break;
        }
        base.SetPos(mc, newpos);
        this._markerContainer.addChild(mc);
        base.PlayFromTo(mc, "_START", "_END", new Action<MovieClip>(this._Anim_EndScore));
    }
    private void _Anim_EndScore(MovieClip arg) {
        this._markerContainer.removeChild(arg);
    }
    /// <summary>
    /// Checks the message type in a fixed order; each match handles the message and returns, so a
    /// message triggers at most one handler.
    /// </summary>
    public override void SendMess(Message mess) {
        if (!boo.RuntimeServices.EqualityOperator((mess as MessageOnScorePrey), null)) {
            {
                MessageOnScorePrey m = (MessageOnScorePrey)mess;
                this.AnimAtObjectPosition(m.prey.transform.position, m.score);
                this._PreyContainerRefresh();
                return;
            }
        }
        if (!boo.RuntimeServices.EqualityOperator((mess as MessageOnScore), null)) {
            {
                MessageOnScore m = (MessageOnScore)mess;
                this.AnimAtObjectPosition(m.pos, m.score);
                return;
            }
        }
        if (!boo.RuntimeServices.EqualityOperator((mess as MessageOnLevelSuccess), null)) {
            {
                MessageOnLevelSuccess m = (MessageOnLevelSuccess)mess;
                this._Winner(m);
                return;
            }
        }
        if (!boo.RuntimeServices.EqualityOperator((mess as MessageOnLevelFail), null)) {
            {
                MessageOnLevelFail m = (MessageOnLevelFail)mess;
                this._Fail(m);
                return;
            }
        }
        if (!boo.RuntimeServices.EqualityOperator((mess as MessageOnAchievement), null)) {
            {
                MessageOnAchievement m = (MessageOnAchievement)mess;
                this._AddAchievement(m);
                return;
            }
        }
        if (!boo.RuntimeServices.EqualityOperator((mess as MessageOnTutorial), null)) {
            {
                MessageOnTutorial m = (MessageOnTutorial)mess;
                this._AddTutorial(m);
                return;
            }
        }
        if (!boo.RuntimeServices.EqualityOperator((mess as MessageOnDiePrey), null)) {
            {
                MessageOnDiePrey m = (MessageOnDiePrey)mess;
                // After a prey dies, both the timeline's star marks and the prey icons are
                // refreshed.
                this._RefreshProjectionStar();
                this._PreyContainerRefresh();
                return;
            }
        }
        if (!boo.RuntimeServices.EqualityOperator((mess as MessageBuySuccessIAP), null)) {
            {
                MessageBuySuccessIAP m = (MessageBuySuccessIAP)mess;
                this._BuySuccess(m);
                return;
            }
        }
    }
    private void _BuySuccess(MessageBuySuccessIAP msg) {
        if (!boo.RuntimeServices.EqualityOperator(msg, null)) {
            switch (msg.item) {
                case "remove_ads":
                    MButton buttonRemoveAds = this.GetElement("removeADSButton") as MButton;
                    if (!boo.RuntimeServices.EqualityOperator(buttonRemoveAds, null)) {
                        buttonRemoveAds.mc.visible = false;
                    }
                    break;
            }
        }
    }
    private void _RefreshProjectionStar() {
        if (!boo.RuntimeServices.EqualityOperator(this._timeline, null)) {
            this._timeline.factorLine = this._GetProjectionStar();
        }
    }
    /// <summary>
    /// Hysteresis for the alarm: it starts above 0.5 noise and stops at 0.4 or below, so noise
    /// between the two keeps the current state. While the alarm is on and the game is not paused,
    /// the sound is played with the noise value as its level.
    /// </summary>
    private void _AlarmState_Update() {
        float alarmOnThreshold = 0.5f;
        float alarmOffThreshold = 0.4f;
        if (this.noise > alarmOnThreshold) {
            this._isAlarm = true;
        }
        if (this._isAlarm) {
            if (!base.app.isPause) {
                Managers.GetSound().DoAudio(SoundType.Sfx, Managers.GetSound().GetAudio("Sounds/sfx/effects/alarm_wav", false), this.noise);
            }
            if (this.noise <= alarmOffThreshold) {
                this._isAlarm = false;
            }
        } else {
            Managers.GetSound().StopAudio(Managers.GetSound().GetAudio("Sounds/sfx/effects/alarm_wav", false));
        }
    }
    public override void Send(string str) {
    }
    /// <summary>
    /// Achievements are queued with an icon and sound type but no clips; tutorials below get empty
    /// icon and type strings and carry the voice clips.
    /// </summary>
    private void _AddAchievement(MessageOnAchievement msg) {
        GameScreen._queAchi.Enqueue(new GameScreen.QInfo(msg.head, msg.body, msg.ico, msg.soundType, null));
    }
    private void _AddTutorial(MessageOnTutorial msg) {
        this._queTutorial.Enqueue(new GameScreen.QInfo(msg.head, msg.body, string.Empty, string.Empty, msg.sound));
    }
    /// <summary>
    /// Keeps the end-of-level message, hides the HUD and opens the win page; _Fail does the same
    /// with the fail page.
    /// </summary>
    private void _Winner(MessageOnLevelSuccess msg) {
        this.messageEndGame = msg;
        this._SetState(GameScreen.State.HIDE);
        base.gui.ActivatePage("WinScreen");
    }
    private void _Fail(MessageOnLevelFail msg) {
        this.messageEndGame = msg;
        this._SetState(GameScreen.State.HIDE);
        base.gui.ActivatePage("FailScreen");
    }
    [Serializable]
    public partial class MarkerInfo {
        /// <summary>
        /// Holds a target and its transform and creates the clip matching the marker colour inside
        /// the given parent.
        /// </summary>
        public MarkerInfo(PageGUI page, MovieClip parent, GameObject target, GameScreen.MarkerInfo.MarkedType mt) {
            this.target = target;
            this.mt = mt;
            this.transform = target.transform;
            this._parent = parent;
            string clipName = null;
            switch (mt) {
                case MarkedType.RED:
                    clipName = "Marker1";
                    break;
                case MarkedType.YELLOW:
                    clipName = "Marker2";
                    break;
            }
            this.mc = PageGUI.CreateMovieClip(page.PathToSWF("GameScreen.swf"), clipName);
            this._parent.addChild(this.mc);
        }
        /// <summary>
        /// Only detaches the clip from the parent it was added to.
        /// </summary>
        public virtual void Dispose() {
            this._parent.removeChild(this.mc);
        }
    }
    [Serializable]
    public partial class QInfo {
        /// <summary>
        /// Each overload sets only the fields it receives, apart from the ones it sets to null; the
        /// five-argument form is the one used by the queue handlers.
        /// </summary>
        public QInfo(string head, string body) {
            this.head = head;
            this.body = body;
            this.sound = null;
        }
        public QInfo(string head, string body, string ico) {
            this.head = head;
            this.body = body;
            this.ico = ico;
            this.sound = null;
        }
        public QInfo(string head, string body, UnityEngine.AudioClip[] sound) {
            this.head = head;
            this.body = body;
            this.sound = sound;
            this.ico = null;
        }
        public QInfo(string head, string body, string ico, string type, UnityEngine.AudioClip[] sound) {
            this.head = head;
            this.body = body;
            this.sound = sound;
            this.type = type;
            this.ico = ico;
        }
    }
}
