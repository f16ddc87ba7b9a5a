/*
 * Declares the state shared by every page, along with virtual hooks. Unless a page overrides them,
 * these hooks return null, false, zero or nothing, so callers can use any page through PageGUI
 * without checking its type. The page fields are per instance, while the movie clip cache and the
 * download flag are static and shared by all pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using pumpkin.display;

// The field half of PageGUI (PageGUI.cs holds the methods), and the members that the pages override.
public partial class PageGUI
{
    /// <summary>
    /// Flags, so corners are combinations: TOP_LEFT is 4 | 1 = 5, and (side &amp; Side.LEFT) != 0
    /// holds for LEFT, TOP_LEFT and BOTTOM_LEFT.
    /// </summary>
    [Flags]
    public enum Side
    {
        NONE = 0,
        LEFT = 1,
        RIGHT = 2,
        TOP = 4,
        BOTTOM = 8,
        CENTER = 16,
        TOP_LEFT = TOP | LEFT,
        TOP_RIGHT = TOP | RIGHT,
        BOTTOM_LEFT = BOTTOM | LEFT,
        BOTTOM_RIGHT = BOTTOM | RIGHT
    }

    [NonSerialized]
    private static List<CachedMCInfo> _cachedMovieClips;
    [NonSerialized]
    private static bool _isDownloadThreadActive;

    public bool isMoviable;
    protected bool _onlyLifeInSelfState;
    protected bool _isActivate;
    protected bool _isAltManager;
    protected string _name;
    protected Stage _stage;
    protected Vector2 _screen;
    protected MovieClip _root;
    protected Vector2 _position;
    protected Vector2 _positionLast;
    protected List<MovieClip> _listMovieClip;
    protected Dictionary<MovieClip, ListPlayOpt> _listPlay;
    protected List<ListTimerOpt> _timers;
    protected Dictionary<string, MovieClipGUI> _guis;
    protected List<Action> _loadEvent;
    private List<BufferLanguageInfo> _bufferPathLanguageText;
    private List<LanguageTextInfo> _languageText;
    private List<LanguageTextInfo> _changelanguageText;

    // Every page places itself with these in its constructor.
    protected Vector2 INIT_POSITION;
    protected Vector2 ALIGNMENT;
    protected string SCENE_MENU_NAME;
    protected MovieClip _mBase;

    // While set (by the manager), the page's controls ignore input.
    public virtual bool isBlock { get; set; }

    // The game screen's hooks (GameScreen and GameScreenRunner override them).
    public virtual MArrow AddArrow(Transform target1, MArrow.OptionTarget optionTarget, MArrow.OptionDraw optionDraw) { return null; }
    public virtual MArrow AddArrow(Transform target1, string text, MArrow.OptionTarget optionTarget, MArrow.OptionDraw optionDraw) { return null; }
    public virtual MArrow AddArrow(Transform target1, Transform target2, string text, MArrow.OptionTarget optionTarget, MArrow.OptionDraw optionDraw) { return null; }
    public virtual void RemoveArrow(MArrow arrow) {}
    /// <summary>
    /// The default getter stays false and the setter discards the value, so setting arrowVisible on
    /// a page that doesn't override it has no effect.
    /// </summary>
    public virtual bool arrowVisible { get { return false; } set {} }
    public virtual bool IsTutorial() { return false; }
    public virtual void CloseTips() {}
    public virtual void SetMarker(MovieClip mc, float rot, Vector2 pos) {}
    public virtual void AddMarker(GameObject go, GameScreen.MarkerInfo.MarkedType mt) {}
    public virtual void DeleteMarker(GameObject go) {}
    /// <summary>
    /// noise likewise reads 0 and ignores writes unless a page overrides it.
    /// </summary>
    public virtual float noise { get { return 0f; } set {} }
    public virtual Vector2 joystickPos { get { return Vector2.zero; } }
    public virtual void _ConfigSlider() {}
    public virtual void AnimAtObjectPosition(Vector3 pos, float score) {}
    public virtual void AnimAtObjectPosition(Vector3 pos, GameScreen.AnimAtObjectType type) {}

    partial class BufferLanguageInfo
    {
        public MovieClip @base;
        public string path;
        public string key;
        public string font;
    }
}
