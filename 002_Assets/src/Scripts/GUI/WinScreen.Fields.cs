using UnityEngine;
using pumpkin.text;
using pumpkin.display;

// The field half of WinScreen (WinScreen.cs holds the methods); INIT_POSITION, ALIGNMENT,
// SCENE_MENU_NAME and _mBase are PageGUI's.
public partial class WinScreen
{
	/// <summary>
	/// Set to 0.5 in _Init. _Anim_Counter lowers the timeline value by this much per unit of
	/// deltaTime, so a full bar (1) drains in 2 units.
	/// </summary>
	private float SPEED_COUNTER;
	private MovieClip _content;
	/// <summary>
	/// Five digit fields, s0 to s4 from the left, filled by _SetCountText.
	/// </summary>
	private TextField[] _scoreCountText;
	private TextField _scoreHighText;
	private float[] _factorLine;
	private MTimeline _timeline;
	private float _timeVisual;
	private int _timeMaxVisual;
	private int _scoreVisual;
	private int _scoreHighVisual;
	private int _scoreMaxVisual;
	private int _scoreHighMaxVisual;
	private uint _starVisual;
	private Transform _transformSound;
}
