/*
 * Holds GameScreen's state enums, its UI clips, text fields and input-tracking fields, and the
 * small QInfo and MarkerInfo record types. Achievement popups run as a chain. _ShowAchi fills the
 * achievement list clip from a QInfo, plays a sound and starts the state1-to-state2 animation.
 * When that animation ends it calls _Anim_ShowAchiShown, which schedules the hide through
 * LateCall. QInfo entries wait in queues, and the achievement queue is static, so every GameScreen
 * shares it.
 */
using System;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.text;
using UnityEngine;

// The field half of GameScreen (GameScreen.cs holds the methods); INIT_POSITION, ALIGNMENT,
// SCENE_MENU_NAME and _mBase are PageGUI's.
public partial class GameScreen {
    public enum State {
        NONE,
        PLAY,
        PAUSE,
        HIDE
    }

    public enum AnimAtObjectType {
        SCORE_200,
        SCORE_400
    }

    private float CHICKEN_SPACE_X;
    private Rect FRAME_REACT_GUI;
    private float AREA_UPBUTTON;
    private float SPACE_POOL_MARKER;
    private float TIME_ACHIEVEMENT;
    private bool BUFFER_MODE;
    private string[] BUFFER_MODE_PAGE_NAME;

    private GameScreen.State _state;
    private bool[] _isStateInit;

    /// <summary>
    /// Static, so one achievement queue is shared by every GameScreen instance, unlike the
    /// per-instance tutorial queue below.
    /// </summary>
    private static Queue<GameScreen.QInfo> _queAchi;
    private Queue<GameScreen.QInfo> _queTutorial;
    private List<MArrow> _arrows;
    private List<GameScreen.MarkerInfo> _markers;

    private MovieClip _setCenter;
    private MovieClip _arrowContainer;
    private MovieClip _markerContainer;
    private MovieClip _achievementList;
    private MovieClip _preyContainer;
    private MovieClip _tips;
    private MovieClip[] _noiseMC;

    private MButton _upButton;
    private MJoystick _joystick;
    private MScrollBar _slider;
    private MTimeline _timeline;

    private TextField _highScore;
    private TextField _score;
    private TextField _time;

    private Vector2 _startPositionJoystick;
    private Vector2 _deltaVector;
    private int _leftFingerID;
    private int _rightFingerID;
    private int _lastLeftFingerID;
    private int _lastRightFingerID;
    private float _shownTime;
    private float _noise;
    private bool _isFixedJoy;
    private bool _arrowVisible;
    private bool _isAlarm;
    private bool _isListAchiReady;
    private bool _isListTutorialReady;
    private bool keyPickUpBtnCanPress;

    // Read by CameraHandler and AppManager.
    public bool isJoystickPressed;
    public bool isPickupBtnPressed;
    // The message that ended the level (FailScreen reads the fail reason).
    public Message messageEndGame;

    // Shows one queued achievement in the "achi" list; it stays TIME_ACHIEVEMENT seconds, then
    // _Anim_ShowAchiEnd hides it and _Anim_HideAchiEnd lets the next one in.
    private void _ShowAchi(GameScreen.QInfo info) {
        // Cleared first, before the texts change; nothing in this method sets it true again.
        this._isListAchiReady = false;
        base.LocSet(base.GETT(this._achievementList, "head"), info.head, "f0s24e0");
        base.LocSet(base.GETT(this._achievementList, "body"), info.body, "f1s18e0");
        // With no icon name, the ico clip keeps whatever frame the previous entry left it on.
        if (!string.IsNullOrEmpty(info.ico)) {
            base.GET(this._achievementList, "ico").gotoAndStop(info.ico);
        }
        // Only type "chapter" gets the location-unlock sound; every other type, null included,
        // gets the highscore sound.
        base.PlaySoundSfxAdditive(info.type == "chapter" ? "Sounds/sfx/effects/unlock_location" : "Sounds/sfx/effects/new_highscore");
        // The callback runs once the clip reaches state2, which starts the display timer.
        base.PlayFromTo(this._achievementList, "state1", "state2", true, new Action<MovieClip>(this._Anim_ShowAchiShown));
    }
    private void _Anim_ShowAchiShown(MovieClip arg) {
        // The clip argument is ignored; only the delay matters here.
        base.LateCall(this.TIME_ACHIEVEMENT, new Action<System.Object>(this._Anim_ShowAchiEnd), false);
    }

    public partial class MarkerInfo {
        public enum MarkedType {
            RED,
            YELLOW
        }

        public GameObject target;
        public GameScreen.MarkerInfo.MarkedType mt;
        public Transform transform;
        private MovieClip _parent;
        public MovieClip mc;
    }

    public partial class QInfo {
        public string head;
        public string body;
        public string ico;
        public string type;
        /// <summary>
        /// _ShowAchi never plays these clips; it picks a sound path from type instead.
        /// </summary>
        public AudioClip[] sound;
    }
}
