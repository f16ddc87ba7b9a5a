/*
 * Runs an in-game debug console as a Unity component, drawing three horizontally swipeable IMGUI
 * screens. One screen takes commands through a full or short virtual keyboard. One shows the log
 * list above quick-command buttons. One inspects the scene hierarchy, the components and the
 * public members, and edits member values through reflection. Update measures frame time itself,
 * handles input for the snapped screen and calls _SpaceScreen to turn swipes into a screen index.
 * OnGUI then draws each screen at a fixed multiple of the screen width, shifted by the animated
 * _screenDeltaX. Init must create the host object first, and options persist in PlayerPrefs under
 * one prefix.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using System.Reflection;

public class Console : MonoBehaviour
{
#region Private var
	/// <summary>
	/// True while the console is open; Update's per-screen handling and all OnGUI drawing run only
	/// while it is set.
	/// </summary>
	private bool                                        _isActive = false;
	/// <summary>
	/// Prefix added to every option key by SetOptKey and GetOptKey, so all saved console options
	/// share one PlayerPrefs namespace.
	/// </summary>
	private string                                      _keySavePath = "Debug/Console/";
	/// <summary>
	/// Host object and component created by Init; inst returns _inst and stays null until Init
	/// runs.
	/// </summary>
	private static GameObject                           _go = null;
	private static Console                              _inst = null;

	private KeyboardKeys                                _key = null;
	private ConsoleTexture                              _tex = null;
	private Manipulator                                 _input  = null;
	private SupportGUI                                  _gui = null;
	private CommandConsoleControl                       _command = null;
	/// <summary>
	/// Characters of the command being typed, edited by _AddChar at _textPositionConsoleInsert and
	/// replaced whenever the label returns different text.
	/// </summary>
	private List<char>                                  _commandChar = null;
	/// <summary>
	/// Text last shown in the command label; _DrawVirtualKey compares its length with _commandChar
	/// to notice edits made by _AddChar.
	/// </summary>
	private string                                      _commandStrCache = string.Empty;
	private string                                      _commandPrefix = null;
	/// <summary>
	/// Recomputed every frame in Update; _scale is the larger side divided by 960, so 1920x1080
	/// gives 2.0 and 960x540 gives 1.0.
	/// </summary>
	private Vector2                                     _sizeScreen = default(Vector2);
	private float                                       _scale = 0.0f;
	/// <summary>
	/// Text of the last command exception; while non-empty the label is drawn with its error flag
	/// set, and it is cleared at the start of the next command.
	/// </summary>
	private string                                      _error = null;
	/// <summary>
	/// _screenDeltaX is the animated horizontal offset added to every screen, and _screenDeltaXTemp
	/// is its target. _screenDeltaXAcc builds up horizontal drag until a swipe is recognised.
	/// </summary>
	private float                                       _screenDeltaX = 0;
	private float                                       _screenDeltaXAcc = 0.0f;
	private float                                       _screenDeltaXTemp = 0;
	private bool                                        _fixedPointPos = false;
	private bool                                        _fixedPointPosSup = false;
	private float                                       _screenDeltaXVelocity = 0.0f;
	/// <summary>
	/// True once the animation has settled on a screen; typed characters, list scrolling and
	/// log-line toggling are ignored while it is false.
	/// </summary>
	private bool                                        _isScreenSnap = false;
	private VirtualKeyboardState                        _virtualKeyboardState;

	/// <summary>
	/// Snapped screen index in -1..1; Update negates it to pick a ScreenOpt because each screen is
	/// drawn at the opposite offset.
	/// </summary>
	private float                                       _selectScreen = 0;            // ScreenOpt
	private float                                       _logDeltaY = 0;
	private char                                        _pressedChar = '\0';
	private bool                                        _isLogDrag = false;
	/// <summary>
	/// When true the log view stays pinned to its last line; any manual scroll clears it.
	/// </summary>
	private bool                                        _logDeltaYSync = false;
	/// <summary>
	/// One slot per list on the inspector screen: 0 objects, 1 components, 2 member names, 3 member
	/// values.
	/// </summary>
	private float[]                                     _objectDeltaY = null;
	private bool[]                                      _isObjectDrag = null;

	private GameObjectTree                              _listGameObjectTree = null;

	/// <summary>
	/// Caret index in the label text, prefix included; _textPositionConsoleInsert is the same
	/// position inside _commandChar, that is the caret minus the prefix length.
	/// </summary>
	private int                                         _textPositionConsole = 0;
	private int                                         _textPositionConsoleInsert = 0;
	private int                                         _deltaTimeTemp = 0;
	private float                                       _deltaTime = 0;

	/// <summary>
	/// Indices of log lines shown expanded; _DrawLog replaces the set each frame with an updated
	/// copy.
	/// </summary>
	private HashSet<int>                                _openLog = null;

	/// <summary>
	/// Row of the value column being edited, or -1; rows count fields first, then properties.
	/// </summary>
	private int                                         _editedValueIndex = -1;
	private GameObjectTree                              _selectedObject = null;
	private Component                                   _selectedComponent = null;
	private MemberInfo                                  _selectedMember = null;
	private string                                      _editedValue = null;
	private HashSet<GameObjectTree>                     _openObject = null;

	/// <summary>
	/// Flattened, indented rows of the object tree, rebuilt by Update on the inspector screen.
	/// </summary>
	private List<SupportGUI.FormatingGUIList>           _formatingGUIListGameObjectTree = null;

	/// <summary>
	/// _pauseAll makes Update force Time.timeScale to 0 each frame; _timeScaleSave is the scale
	/// restored by Unpause.
	/// </summary>
	private bool                                        _pauseAll = false;
	private float                                       _timeScaleSave = 0;
#endregion

	// public methods
#region Public methods
	static public void Init(bool dontDestroy)
	{
		// With dontDestroy the host is created once and survives scene loads. Without it, every
		// call creates another host and repoints _go and _inst to it.
		if (dontDestroy) {
			if (_go == null) {
				_go = new GameObject();
				_go.name = "_Console";
				_inst = _go.AddComponent<Console>();
				DontDestroyOnLoad(_go);
			}
		} else {
			_go = new GameObject();
			_go.name = "_Console";
			_inst = _go.AddComponent<Console>();
		}
	}

	public void Close()
	{
		// Restores the saved time scale before closing, then resets the activation state in _input
		// that Update checks before reopening.
		if (_pauseAll)
		{
			Unpause();
		}
		_input.ResetActiveCodeEnter();
		_isActive = false;
	}

	public void Open()
	{
		// pause if the option is on
		object obj = GetOptKey("IsPaused", typeof(bool));
		// Pauses only when the saved "IsPaused" option exists and is true; a missing key returns
		// null and leaves time running.
		if (obj != null && (bool)obj)
		{
			Pause();
		}
		_isActive = true;
	}

	public void Pause()
	{
		// Only records the flag and the current scale; the actual freeze happens in Update, which
		// sets Time.timeScale to 0 every frame while open.
		_pauseAll = true;
		_timeScaleSave = Time.timeScale;
	}

	public void Unpause()
	{
		_pauseAll = false;
		Time.timeScale = _timeScaleSave;
	}
	
	public void SetOptKey(string key, object val)
	{
		key = _keySavePath + key;
		// Only float, int, string and bool are stored, with bool kept as an int 1 or 0; values of
		// any other type are ignored without notice.
		if (val is float)
		{
			PlayerPrefs.SetFloat(key, (float)val);
		}
		else if (val is int)
		{
			PlayerPrefs.SetInt(key, (int)val);
		}
		else if (val is string)
		{
			PlayerPrefs.SetString(key, (string)val);
		}
		else if (val is bool)
		{
			PlayerPrefs.SetInt(key, (bool)val ? 1 : 0);
		}
	}

	public object GetOptKey(string key, System.Type type)
	{
		key = _keySavePath + key;
		// Returns a boxed value, or null when the key is absent or the type is unsupported, so
		// callers test for null before unboxing. A bool is true only when the stored int equals 1.
		if (PlayerPrefs.HasKey(key))
		{
			if (type == typeof(System.Single))
			{
				return PlayerPrefs.GetFloat(key);
			}
			else if (type == typeof(System.Int32))
			{
				return PlayerPrefs.GetInt(key);
			}
			else if (type == typeof(string))
			{
				return PlayerPrefs.GetString(key);
			}
			else if (type == typeof(bool))
			{
				return PlayerPrefs.GetInt(key) == 1;
			}
		}
		return null;
	}

	public void SetKeyBoardState(VirtualKeyboardState st)
	{
		_virtualKeyboardState = st;
		// Saved as an int so Awake can restore the keyboard mode on the next run.
		SetOptKey("VirtualKeyboardState", (int)st);
	}

	public VirtualKeyboardState GetKeyBoardState()
	{
		return _virtualKeyboardState;
	}

	public CommandConsoleControl command
	{
		get { return _command; }
	}
#endregion

	// initialize
#region Initialize
	protected void Awake()
	{
		// Builds all per-instance state: four slots for the inspector lists, helpers that share
		// the texture, input and scale, and the command handler bound to this console.
		_isActive = false;
		_selectScreen = 0;
		_commandStrCache = string.Empty;
		// memory allocate
		_isObjectDrag = new bool[4];
		_objectDeltaY = new float[4];
		_openLog = new HashSet<int>();
		_openObject = new HashSet<GameObjectTree>();
		_commandChar = new List<char>();
		// static initialize
		_sizeScreen = new Vector2(Screen.width, Screen.height);
		_scale = Mathf.Max(_sizeScreen.x, _sizeScreen.y) / 960;
		
		_key = new KeyboardKeys();
		_tex = new ConsoleTexture();
		_input = new Manipulator();
		_gui = new SupportGUI(_tex, _input, _scale);
		_command = new CommandConsoleControl(this);

		_commandPrefix = "> ";
		// The caret must never sit inside the "> " prefix, so it starts at index 2.
		if (_textPositionConsole < _commandPrefix.Length)
		{
			_textPositionConsole = _commandPrefix.Length;
		}

		//init time
		_deltaTimeTemp = Environment.TickCount;

		_formatingGUIListGameObjectTree = new List<SupportGUI.FormatingGUIList>();

		// Opens at once if the "StartOnLoad" option is set, then restores the saved keyboard mode.
		object obj = GetOptKey("StartOnLoad", typeof(bool));
		if (obj != null && (bool)obj)
		{
			Open();
		}

		obj = GetOptKey("VirtualKeyboardState", typeof(int));
		if (obj != null)
		{
			_virtualKeyboardState = (VirtualKeyboardState)(int)obj;
		}
		
		
		// Routes unhandled exceptions into the console log; OnDestroy removes the handler so a
		// destroyed console is no longer called.
		AppDomain.CurrentDomain.UnhandledException += UnhandledException_Handler;
	}		
	
	protected void OnDestroy()
	{
		AppDomain.CurrentDomain.UnhandledException -= UnhandledException_Handler;
	}
	
	public void UnhandledException_Handler(object sender, UnhandledExceptionEventArgs args)
	{
		DebugConsole.LogError("Global exception: " + args.ExceptionObject.ToString());
	}
#endregion

	// engine function
#region Engine stage
	protected void Update()
	{
		// Frame time in seconds from millisecond ticks, for example 16 ms gives 0.016. It is
		// measured independently of Time.timeScale, so swipe animation still runs while the game
		// is paused.
		_deltaTime = (Environment.TickCount - _deltaTimeTemp) / 1000.0f;
		_deltaTimeTemp = Environment.TickCount;
		// change resolution
		_sizeScreen = new Vector2(Screen.width, Screen.height);
		_scale = Mathf.Max(_sizeScreen.x, _sizeScreen.y) / 960;

		// Negating _selectScreen maps 0 to Command, -1 to Log and 1 to Objects.
		if (_isActive)
		{
			// change TimeScale
			if (_pauseAll)
			{
				// Applied every frame so the game stays frozen even if other code changes the time
				// scale.
				Time.timeScale = 0;
			}

			// get selected screen
			switch ((ScreenOpt)(-_selectScreen))
			{
				// command screen
				case ScreenOpt.Command:
				{
					// get input from keyboard
					if (_pressedChar != '\0')
					{
						// A key is consumed only when a screen is snapped, but _pressedChar is
						// cleared either way, so keys pressed mid-swipe are dropped.
						if (_isScreenSnap)
						{
							// get string
							string str = _AddChar(_pressedChar);
							// execute command
							if (!string.IsNullOrEmpty(str))
							{
								// _AddChar returns text only for Return, so the command runs on
								// Enter and not on each keystroke.
								_CheckCommand(_SerializeCommand(str));
							}
						}
						_pressedChar = '\0';
					}
				}	break;
				// log screen
				case ScreenOpt.Log:
				{
					// Drag scrolls at twice the pointer delta, and any vertical movement stops the
					// view from following new logs.
					if (_isLogDrag && _isScreenSnap)
					{
						float inpY = _input.GetManipulatorDelta().y;
						_logDeltaY += inpY * 2;
						if ( inpY != 0)
						{
							_logDeltaYSync = false;
						} 
					}
				}	break;
				// object screen
				case ScreenOpt.Objects:
				{
					if (_isScreenSnap) {
						// Drag flags are set during OnGUI; each flagged list scrolls by twice the
						// vertical pointer delta.
						for (int i = 0; i < _isObjectDrag.Length; i++)
						{
							if (_isObjectDrag[i]) {
								float inpY = _input.GetManipulatorDelta().y;
								_objectDeltaY[i] += inpY * 2;
							}
						}
						// The whole tree is rebuilt each frame from root objects (those with no
						// parent), so scene changes appear immediately.
						GameObject[] all = ((GameObject[])FindObjectsOfType(typeof(GameObject)));
						List<GameObject> allFirstLvl = new List<GameObject>();
						for (int i = 0; i < all.Length; i++)
						{
							if (all[i].transform.parent == null)
							{
								allFirstLvl.Add(all[i]);
							}
						}
						// An empty node with no GameObject makes _GameObjectTreeCreate take its
						// root branch, which returns one synthetic root whose children are the
						// scene roots.
						_listGameObjectTree = _GameObjectTreeCreate(new GameObjectTree(), allFirstLvl.ToArray())[0];
						_formatingGUIListGameObjectTree.Clear();
						_ListFormating(_listGameObjectTree, _formatingGUIListGameObjectTree, 0, _selectedObject);
					}
				}	break;
			}

			// control screen
			_SpaceScreen();
		}
		else if (_input.IsActiveCodeEnter())
		{
			// While closed, only the activation check in _input can reopen the console.
			Open();
		}
		// Input is updated after this frame's deltas have been read.
		_input.Extern_Update();
	}


	private GameObjectTree[] _GameObjectTreeCreate(GameObjectTree got, GameObject[] gos = null)
	{
		// Works in two modes. If got has no GameObject, gos holds the root objects and one
		// synthetic root node wrapping them is returned. Otherwise the transform children of
		// got.go are wrapped recursively. Top-level nodes take got as their parent, not the
		// synthetic root.
		List<GameObjectTree> lGOT = new List<GameObjectTree>();
		if (got.go == null)
		{
			for (int i = 0; i < gos.Length; i++)
			{
				GameObjectTree gotTemp = new GameObjectTree(gos[i], got, null);
				gotTemp.childs = _GameObjectTreeCreate(gotTemp);
				lGOT.Add(gotTemp);
			}
			GameObjectTree gotT;
			if (lGOT.Count > 0)
			{
				gotT = new GameObjectTree(null, null, lGOT.ToArray());
			}
			else
			{
				gotT = new GameObjectTree(null, null, null);
			}
			return new GameObjectTree[]{gotT};
		}

		for (int i = 0; i < got.go.transform.childCount; i++)
		{
			GameObject go = got.go.transform.GetChild(i).gameObject;
			GameObjectTree gotTemp = new GameObjectTree(go, got, null);
			gotTemp.childs = _GameObjectTreeCreate(gotTemp);
			lGOT.Add(gotTemp);
		}

		// Leaf nodes get null instead of an empty array; _ListFormating greys null-child rows and
		// _DrawSetting toggles only nodes that have children.
		if (lGOT.Count > 0)
		{
			return lGOT.ToArray();
		}
		else
		{
			return null;
		}
	}

	private void _SpaceScreen()
	{
		// change screen only if manipulator press on screen
		Vector2? vec = _input.GetManipulatorPosition();
		// While the pointer is down, only drag that is more horizontal than vertical feeds the
		// swipe accumulator, so vertical list scrolling does not change screens.
		if (vec.HasValue)
		{
			if (!_fixedPointPos)
			{
				_fixedPointPos = true;
			}
			
			if (!_fixedPointPosSup)
			{
				float inpX = _input.GetManipulatorDelta().x;
				if (Mathf.Abs(inpX) > Mathf.Abs(_input.GetManipulatorDelta().y))
				{
					// The accumulator gains delta×ms×0.1 and decays by 5 per ms, so small drags
					// die out. At 16 ms frames with a 60 px delta it goes 16, 32, 48 and latches
					// swipe mode on the third frame.
					_screenDeltaXAcc += inpX * (_deltaTime * 1000) * 0.1f;
					float temp = Mathf.Sign(_screenDeltaXAcc) * _deltaTime * 1000 * 5;
					
					if (Mathf.Abs( _screenDeltaXAcc ) < Mathf.Abs(temp)){
						_screenDeltaXAcc = 0;
					}else{
						_screenDeltaXAcc -= temp;
					}

					if (Mathf.Abs(_screenDeltaXAcc) > 40)
					{
						_fixedPointPosSup = true;
					}
				}
			}
		}
		else
		{
			// Releasing the pointer ends swipe mode and clears the accumulator.
			_fixedPointPos = false;
			_fixedPointPosSup = false;
			_screenDeltaXAcc = 0;
		}

		if (_fixedPointPosSup)
		{
			float inpX = _input.GetManipulatorDelta().x;
			// During a swipe the target offset follows the pointer at 2.5x, and snapping is off.
			_screenDeltaXTemp += inpX * 2.5f;
			_isScreenSnap = false;
		}
		else
		{
			// Otherwise the target snaps to the nearest whole screen, clamped to the three
			// screens. With width 1000 and target -620, round(-0.62) is -1, so the target becomes
			// -1000.
			_selectScreen = Mathf.Round(_screenDeltaXTemp / _sizeScreen.x);
			_selectScreen = Mathf.Clamp(_selectScreen, -1, 1);
			_screenDeltaXTemp = _selectScreen * _sizeScreen.x;
			// A screen counts as snapped only once the animated offset is within 5 px of its
			// target.
			_isScreenSnap = Mathf.Abs(_screenDeltaXTemp - _screenDeltaX) < 5;
		}
		
		// Uses the console's own frame time instead of Time.deltaTime, so the slide still animates
		// while Time.timeScale is 0.
		_screenDeltaX = Mathf.SmoothDamp(_screenDeltaX, _screenDeltaXTemp, ref _screenDeltaXVelocity, 0.1f, Mathf.Infinity, _deltaTime); 
	}



	protected void OnGUI()
	{
		if (_isActive)
		{
			// The full keyboard returns a pressed key that Update consumes next frame; the short
			// keyboard runs commands itself through its ok button.
			if (_virtualKeyboardState == VirtualKeyboardState.Max)
			{			
				_pressedChar = _DrawVirtualKey(0 * _sizeScreen.x);
			}
			else
			{
				_DrawShortVirtualKey(0 * _sizeScreen.x);
			}
			// Command screen at offset 0, log at +1 width and inspector at -1 width; adding
			// _screenDeltaX inside each draw method brings the selected one to the origin.
			_DrawClose(0 * _sizeScreen.x);
			_DrawLog(1 * _sizeScreen.x);
			_DrawSetting(-1 * _sizeScreen.x);
		}		
	}
#endregion

	// lazy update screen
#region Lazy Update
	void _DrawBack()
	{
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), _tex.black);
	}

	// x to close console screen
	void _DrawClose(float offsetX)
	{
		// An 80x80 scaled button in the bottom-right corner of the command screen; every caller
		// treats Button state 2 as a press.
		Vector2 boffset = new Vector2(10, 10) * _scale;
		Vector2 bsize = new Vector2(80, 80) * _scale;
		Rect rect = new Rect(_sizeScreen.x - bsize.x + offsetX - boffset.x + _screenDeltaX, _sizeScreen.y - bsize.y - boffset.y, bsize.x, bsize.y);
		if (_gui.Button(rect, rect, "X", 1, false) == 2)
		{
			Close();
		}
	}

	// screen where all setting available
	void _DrawSetting(float offsetX)
	{
		string des = string.Empty;

		// offset to down for close button
		Vector2 boffset = new Vector2(10, 10) * _scale;
		// Leaves 80×scale at the bottom for the Delete, Act/Deact and Clone row.
		float height = _sizeScreen.y - 80 * _scale;


		// list of objects
		if (_listGameObjectTree != null)
		{
			// Four columns: objects take a third of the width, components and member names each
			// two-thirds of that, and values fill the rest.
			Rect posLGO = new Rect(boffset.x + offsetX + _screenDeltaX, boffset.y, _sizeScreen.x / 3 - boffset.x * 2, height - boffset.y * 2);

			int select = -1;
			select = _gui.List(posLGO, _formatingGUIListGameObjectTree, out _isObjectDrag[0], ref _objectDeltaY[0], ref des, buttonHeight: 25);

			if (select != -1)
			{
				GameObjectTree selected = _formatingGUIListGameObjectTree[select].gameObjectTree;
				// Only nodes with children open or close. _openObject matches nodes by their
				// GameObject, so open state survives the tree rebuilt every frame.
				if (selected.childs != null)
				{
					if (_openObject.Contains(selected))
					{
						_openObject.Remove(selected);
					}
					else
					{
						_openObject.Add(selected);
					}
				}

				// Selecting a different object drops the component selection.
				if (_selectedObject != null && !_selectedObject.Equals(selected) || _selectedObject == null)
				{
					_selectedComponent = null;
				}
				_selectedObject = selected;
			}
	

			// components of the selected object
			Rect posC = posLGO;
			posC.x += posLGO.width + boffset.x;
			posC.width /= 1.5f;
			
			// A destroyed GameObject compares equal to null in Unity, so a deleted selection is
			// cleared before its components are read.
			if (_selectedObject != null && _selectedObject.go == null)
			{
				_selectedObject = null;
			}

			if (_selectedObject != null)
			{
				
				Component[] comps = _selectedObject.go.GetComponents<Component>();
				List<SupportGUI.FormatingGUIList> components = new List<SupportGUI.FormatingGUIList>();
				for (int i = 0; i < comps.Length; i++)
				{
					SupportGUI.FormatingGUIList tempFormat = new SupportGUI.FormatingGUIList();
					tempFormat.text = comps[i].GetType().Name;
					tempFormat.selected = (_selectedComponent == comps[i]);
					tempFormat.data = comps[i];
					// Components that are not MonoBehaviours are drawn dark gray.
					if (!(comps[i] is MonoBehaviour))
					{
						tempFormat.opt = SupportGUI.FormatingGUIList.Color.DARKGRAY;
					}
					components.Add(tempFormat);
				}

				if (comps != null)
				{
					select = _gui.List(posC, components, out _isObjectDrag[1], ref _objectDeltaY[1], ref des, 25);
				}

				// if selected menu object
				if (select != -1)
				{
					// get script on selected object
					_selectedComponent = components[select].data as Component;
				}

				// Without a component there is nothing to edit, so member selection and the edit
				// row are cleared.
				if (_selectedComponent == null)
				{
					_selectedMember = null;
					_editedValueIndex = -1;
				}

				if (_selectedComponent != null)   
				{
					Rect posOF = posC;
					posOF.x += posC.width + boffset.x;

					Type componentType = _selectedComponent.GetType();
					// Public instance properties and all public fields are listed, with fields
					// first in both columns so a row index means the same member in each; property
					// rows are offset by fields.Length.
					PropertyInfo[] properties = componentType.GetProperties(BindingFlags.Instance | BindingFlags.Public);
					FieldInfo[] fields = componentType.GetFields();
		
					List<SupportGUI.FormatingGUIList> memberNames = new List<SupportGUI.FormatingGUIList>();

					for (int i = 0; i < fields.Length; i++)
					{
						SupportGUI.FormatingGUIList temp = new SupportGUI.FormatingGUIList();
						temp.text = fields[i].Name;
						temp.data = fields[i];
						temp.selected = (_selectedMember == fields[i]);
						memberNames.Add(temp);
					}

					for (int i = 0; i < properties.Length; i++)
					{
						SupportGUI.FormatingGUIList temp = new SupportGUI.FormatingGUIList();
						temp.text = properties[i].Name;
						temp.data = properties[i];
						temp.selected = (_selectedMember == properties[i]);
						memberNames.Add(temp);
					}

					if (fields != null && properties != null)
					{
						// Names and values use the same 45 px row height so their rows line up.
						select = _gui.List(posOF, memberNames, out _isObjectDrag[2], ref _objectDeltaY[2], ref des, 45);
					}

					// values of the fields and properties
					Rect posP = posOF;
					posP.x += posOF.width + boffset.x / 2;
					posP.width = _sizeScreen.x - posP.x - boffset.x + _screenDeltaX + offsetX;

					List<SupportGUI.FormatingGUIList> memberValues = new List<SupportGUI.FormatingGUIList>();

					for (int i = 0; i < fields.Length; i++)
					{
						SupportGUI.FormatingGUIList temp = new SupportGUI.FormatingGUIList();
						temp.data = fields[i];
						try {
							// Getters may throw; such rows show a fixed message instead. A null
							// value leaves the row text unset.
							object v = fields[i].GetValue(_selectedComponent);
							if (v != null)
							{
								temp.text = v.ToString();
								// While a row is being edited it shows the text in progress
								// instead of the live value.
								if (_editedValueIndex == i)
								{
									temp.text = _editedValue;
								}
							}
							
							memberValues.Add(temp);
						}
						catch (System.Exception) {
							temp.text = "CAN'T GET VALUE";
							memberValues.Add(temp);
						}
					}

					for (int i = 0; i < properties.Length; i++)
					{
						SupportGUI.FormatingGUIList temp = new SupportGUI.FormatingGUIList();
						temp.data = properties[i];
						try {
							object v = properties[i].GetValue(_selectedComponent, null);
							if (v != null)
							{
								temp.text = v.ToString();
								if (_editedValueIndex == fields.Length + i)
								{
									temp.text = _editedValue;
								}
							}
							
							memberValues.Add(temp);
						}
						catch (System.Exception) {
							temp.text = "CAN'T GET VALUE";
							memberValues.Add(temp);
						}
					}
					
					string editedText = string.Empty;
					// The trailing true lets the value column report an edited row through
					// editedIndex and its text through editedText.
					int editedIndex = _gui.List(posP, memberValues, out _isObjectDrag[3], ref _objectDeltaY[3], ref editedText, 45, true);

					if (editedIndex != -1)
					{
						_editedValueIndex = editedIndex;
						_editedValue = editedText;

						// A newline in the edited text commits it. For example, "2.5\n" on a float
						// field is trimmed by _InParse to 2.5f and written with SetValue.
						if (_editedValue.IndexOf('\n') != -1)
						{
							if (memberValues[_editedValueIndex].data is PropertyInfo)
							{
								PropertyInfo prop = (memberValues[_editedValueIndex].data as PropertyInfo);
								System.Type memberType = prop.PropertyType;
								object value = _InParse(_editedValue, memberType);
								try{
									// A null parse result is written only to reference-type
									// members, so a failed parse leaves value-type members
									// unchanged.
									if (value != null || !memberType.IsValueType) prop.SetValue(_selectedComponent, value, null);
								}
								catch(System.Exception){
									DebugConsole.LogConsole("Can't set value:" + value);
								}
							}
							else
							{
								FieldInfo field = (memberValues[_editedValueIndex].data as FieldInfo);
								System.Type memberType = field.FieldType;
								object value = _InParse(_editedValue, memberType);
								try{
									if (value != null || !memberType.IsValueType) field.SetValue(_selectedComponent, value);
								}
								catch(System.Exception){
									DebugConsole.LogConsole("Can't set value:" + value);
								}
							}

							// Dropping focus and the edit row makes the row show the live value
							// again.
							GUI.FocusControl(string.Empty);
							_editedValueIndex = -1;
						}
					}

					// name and value lists scroll together
					if (_isObjectDrag[2])
					{
						// Dragging either column flags both, so Update adds the same delta to both
						// scroll offsets and the columns stay aligned.
						_isObjectDrag[3] = _isObjectDrag[2];
					}
					if (_isObjectDrag[3])
					{
						_isObjectDrag[2] = _isObjectDrag[3];
					}
				}
			}

			// Delete, Act/Deact and Clone buttons
			Rect actionsRect = new Rect(posLGO.x, posLGO.height + boffset.y * 2, posLGO.width, _sizeScreen.y - posLGO.height - boffset.y * 3);
			Rect back = new Rect(actionsRect.x + boffset.x / 2, actionsRect.y + boffset.y / 2, actionsRect.width - boffset.x, actionsRect.height - boffset.y);

			// Actions target the selected component when there is one, otherwise the selected
			// GameObject.
			string[] choise = new string[]{"Delete", "Act/Deact", "Clone"};

			_gui.DrawTexture(actionsRect, _tex.backgroundButton1);
			
			int buttonCount = 3;

			object target = null;
			if (_selectedComponent != null)
			{
				target = _selectedComponent;
			}
			else if (_selectedObject != null)
			{
				target = _selectedObject.go;
			}
			
			if (target != null)
			{
				for (int i = 0; i < buttonCount; i++)
				{
					// For a component, Clone is hidden; any selected member hides every button.
					if (_selectedComponent != null && i >= 2)
					{
						continue;
					}
					if (_selectedMember != null)
					{
						continue;
					}

					Rect buttonRect = new Rect(back.x + i * (back.width / buttonCount) + boffset.x / 2, back.y, back.width / buttonCount - boffset.x, back.height);
					
					if (_gui.Button(buttonRect, buttonRect, choise[i], 0, true) == 2)
					{
						switch (i)
						{
							// delete
							case 0:
							{	
								// Delete destroys whichever object is targeted, component or
								// GameObject.
								UnityEngine.Object temp = target as UnityEngine.Object;
								if (temp != null)
								{
									DestroyObject(temp);
								}
							}	break;
							// act
							case 1:
							{
							// Toggles enabled on a script or active on a GameObject; other
							// built-in components are left unchanged.
							UnityEngine.Object temp = target as UnityEngine.Object;
								if (temp != null)
								{
									if (temp is MonoBehaviour)
									{
										((MonoBehaviour)temp).enabled = !((MonoBehaviour)temp).enabled;
									}
									if (temp is GameObject)
									{
										((GameObject)temp).SetActive(!((GameObject)temp).activeSelf);
									}
								}
							}	break;
							// clone
							case 2:
							{
								GameObject temp = target as GameObject;
								if (temp != null)
								{
									// The clone keeps the original's position and rotation.
									Instantiate(temp, temp.transform.position, temp.transform.rotation);
								}
							}	break;
						}
					}	
				}
			}
		}
	}

	object _InParse(string text, System.Type type)
	{
		// Trims the commit newline and spaces, then parses by the type's short name. It returns
		// null for unsupported types or failed parses. A GameObject is looked up by name with
		// GameObject.Find.
		text = text.Trim(new char[]{'\n', ' '});
		UnityEngine.Debug.Log(type.Name);
		
		switch (type.Name)
		{
			case "Boolean":
				bool valBool;
				if(System.Boolean.TryParse(text, out valBool))
				{
					return valBool;
				}
				break;
			case "Int32":
				int valInt;
				if(System.Int32.TryParse(text, out valInt))
				{
					return valInt;
				}
				break;
			case "Single":
				float valFloat;
				if(System.Single.TryParse(text, out valFloat))
				{
					return valFloat;
				}
				break;
			case "Double":
				double valDouble;
				if(System.Double.TryParse(text, out valDouble))
				{
					return valDouble;
				}
				break;
			case "UInt32":
				uint valUint;
				if(System.UInt32.TryParse(text, out valUint))
				{
					return valUint;
				}
				break;
			case "GameObject":
				return GameObject.Find(text);

			case "String":
				return text;
			case "Vector3":
				// Accepts forms such as "(1, 2, 3)": the brackets are removed, the text is split
				// on commas into exactly three parts, and each part is parsed as a float.
				string[] xyz = text.Trim(new char[]{'(', ')'}).Split(',');
				Vector3 valVector3;
				if(xyz.Length == 3 && System.Single.TryParse(xyz[0], out valVector3.x) && System.Single.TryParse(xyz[1], out valVector3.y) && System.Single.TryParse(xyz[2], out valVector3.z))
				{
					return valVector3;
				}
				break;
			
		}

		return null;
	}

	void _ListFormating(GameObjectTree tree, List<SupportGUI.FormatingGUIList> formatingGUIList, float offset, GameObjectTree selectedObject)
	{
		// Adds rows depth-first and recurses only into nodes the user opened; each level indents a
		// further 20×scale, so depth 2 at scale 1 gets 40.
		SupportGUI.FormatingGUIList temp = new SupportGUI.FormatingGUIList();
		for (int i = 0; i < tree.childs.Length; i++)
		{
			temp.gameObjectTree = tree.childs[i];
			// Nodes whose GameObject was destroyed since the rebuild are skipped.
			if (temp.gameObjectTree.go == null)
			{
				continue;
			}

			temp.text = temp.gameObjectTree.go.name;
			temp.selected = (selectedObject != null ? selectedObject.Equals(temp.gameObjectTree) : false);

			// Leaves are gray, nodes with children use the default color.
			if (tree.childs[i].childs == null)
			{
				temp.opt = SupportGUI.FormatingGUIList.Color.GRAY;
			}
			else
			{
				temp.opt = SupportGUI.FormatingGUIList.Color.DEFAULT;
			}

			temp.offset = offset;

			formatingGUIList.Add(temp);

			if (_openObject.Contains(temp.gameObjectTree))
			{
				_ListFormating(temp.gameObjectTree, formatingGUIList, offset + 20 * _scale, selectedObject);
			}
		}
	}

	// screen which list all command which is quickly exec
	Rect _DrawQuickCommand(float offsetX, float offsetY = 0)
	{
		// Lays out quick-command buttons in a grid anchored to the bottom of the screen and
		// returns the panel so callers can place content above it. Button cells are a fixed 80x60
		// and not scaled.
		Vector2 boffset = new Vector2(10, 10) * _scale;
		Vector2 bsize = new Vector2(80, 60);
		string[] names = _command.GetQuickNames();

		// setup size for command buttons
		int x = (int)((_sizeScreen.x - (boffset.x * 3)) / bsize.x);
		// At width 960 and scale 1 there are (960-30)/80 = 11 columns, so 15 commands need 2 rows
		// and a 120 px panel.
		int y = Mathf.CeilToInt((float)names.Length / x);

		Rect posBack = new Rect(offsetX + boffset.x + _screenDeltaX, offsetY  + _sizeScreen.y - y * bsize.y - boffset.y, _sizeScreen.x - (boffset.x * 2), y * bsize.y);

		Vector2 tcenter = new Vector2(posBack.x + (posBack.width - x * bsize.x) / 2, posBack.y + (posBack.height - y * bsize.y) / 2);
		_gui.Log_Back(posBack);

		float column = 0;
		float row = 0;
		for (int i = 0; i < names.Length; i++)
		{
			Rect posBut = new Rect(tcenter.x + column * bsize.x + boffset.x / 2, tcenter.y + row * bsize.y + boffset.y / 2, bsize.x - boffset.x, bsize.y - boffset.y);
			if (_gui.Button(posBut, posBut, names[i], 0, true) == 2)
			{
				System.Nullable<CommandConsoleControl.DetailCommand> dc = _command.GetDetailCommand(names[i]);
				if (dc != null)
				{
					// Preset parameters follow the command name; a command "speed" with quickParam
					// {"2"} runs as ["speed", "2"].
					if (dc.Value.attr.quickParam != null && dc.Value.attr.quickParam.Length > 0)
					{
						var pureQuickParam = dc.Value.attr.quickParam;

						var lastQuickParam = new string[pureQuickParam.Length + 1];
						lastQuickParam[0] = names[i];
						pureQuickParam.CopyTo(lastQuickParam, 1);

						_command.DoCommand(lastQuickParam);
					}
					else
					{
						_command.DoCommand(new string[] { names[i] });
					}
				}
				else
				{
					_command.DoCommand(new string[] { names[i] });
				}
			}
			column++;
			if (column >= x)
			{
				column = 0;
				row++;
			}
		}

		return posBack;
	}

	// log screen
	void _DrawLog(float offsetX)
	{
		// scroll bar 40 in one part
		float scrollbarWidth = 40 * _scale;
		// The log panel sits above the quick commands, with the scrollbar to its right.
		Vector2 boffset = new Vector2(10, 10) * _scale;
		float heiLine = 25;
		float lineGap = 2;

		Rect posBackCmd = _DrawQuickCommand(offsetX);

		// get logs
		List<LogDetail> logs = DebugConsole.listLog;

		Rect posBack = new Rect(boffset.x + offsetX + _screenDeltaX, boffset.y, _sizeScreen.x - boffset.x * 3 - scrollbarWidth, _sizeScreen.y - posBackCmd.height - boffset.y * 3);
		_gui.Log_Back(posBack);

		Rect logArea = posBack;
		logArea.width += scrollbarWidth + boffset.x;
		logArea.height -= lineGap;

		GUI.BeginGroup(logArea);

		// Each line takes 27 px and each expanded line adds 77 more, plus one trailing line; 10
		// logs with one open give 27×10 + 25 + 77 = 372.
		float logareaheight = (heiLine + lineGap) * logs.Count + heiLine + _openLog.Count * (heiLine * 3 + lineGap);
		int scrollButton;

		float oldDeltaY = _logDeltaY;
		_logDeltaY = _gui.ScrollBar(new Rect(posBack.width + boffset.x, 0, scrollbarWidth, posBack.height), _logDeltaY, logareaheight, posBack.height / logareaheight, out scrollButton, _logDeltaYSync, logArea);

		if (oldDeltaY != _logDeltaY)
		{
			_logDeltaYSync = false;
		}

		// Button state 2 on the scrollbar pins the view to the newest line again.
		if (scrollButton == 2)
		{
			_logDeltaYSync = true;
		}

		// Clamps to the last page, and follows it while pinned; with 372 content in a 300 panel
		// the offset stops at 72.
		if (_logDeltaY > logareaheight - posBack.height || _logDeltaYSync)
		{
			_logDeltaY = logareaheight - posBack.height;
		}

		if (_logDeltaY < 0)
		{
			_logDeltaY = 0;
		}

		// Update scrolls the log only while the pointer is inside this panel.
		_isLogDrag = _input.IsContainManipulator(posBack);

		Rect linesRect = posBack;
		linesRect.x = 0;
		linesRect.y += heiLine / 2;
		float lineY = 0;
		// Toggles go into a copy that replaces _openLog after the loop, so drawing this frame uses
		// a stable set.
		HashSet<int> openLog = new HashSet<int>(_openLog);

		// Only visible lines are drawn. An offset of 40 gives 40/27 = 1.48, so start is 1 and that
		// line is passed 0.52 as its visible fraction.
		float tempStart = (_logDeltaY / (heiLine + lineGap));
		int start = (int)Mathf.Floor(tempStart);

		float startMul = 1 - (tempStart - start);

		if (start < 0)
		{
			start = 0;
		}

		int end = start + (int)Mathf.Ceil(linesRect.height / (heiLine + lineGap));

		
		if (end >= logs.Count)
		{
			end = logs.Count;
		}

		// Drawing resumes at the unexpanded position of the first visible line.
		lineY = (heiLine + lineGap) * start;

		// draw the list of logs
		for (int i = start; i < end; i++)
		{
			float height = heiLine;
			if (_openLog.Contains(i))
			{
				height = heiLine * 4;
				openLog.Add(i);
			}

			Rect posL = new Rect(linesRect.x + lineGap, linesRect.y + lineY - _logDeltaY, linesRect.width - lineGap * 2, height);

			float mul = 1;
			if (i == start)
			{
				mul = startMul;
			}
			lineY += height + lineGap;
			string temp = logs[i].message;
            // A tap toggles expansion only when the screen is snapped, so swipes do not open
            // lines.
            if (_gui.Log_Line(posL, ref temp, logs[i].type, mul, logArea, 3, 0, 0, false) && _isScreenSnap) {
                if (openLog.Contains(i))
                {
                    openLog.Remove(i);
                }
                else
                {
                    openLog.Add(i);
                }
            }      
		}

		GUI.EndGroup();
		_openLog = openLog;
	}

	private string[] _SerializeCommand(string command)
	{
		// Lowercases and splits on spaces, commas, hyphens, semicolons and newlines, keeping empty
		// parts; "Give Gold 10" becomes ["give", "gold", "10"].
		char[] split = new char[]{' ', ',', '-', ';', '\n'};
		return command.ToLower().Split(split);
	}

	private void _CheckCommand(string[] str)
	{
		// Any exception from the command is logged with its stack trace and stays in _error until
		// the next command, which keeps the label in its error state.
		if (str != null && str.Length > 0)
		{
			_error = null;
			try{
				
				_command.DoCommand(str);
			}
			catch(System.Exception exp)
			{
				_error = exp.StackTrace + " : " + exp.Message;
			}

			if(!string.IsNullOrEmpty(_error))
			{
				DebugConsole.LogConsole(_error);
			}

		}
	}

	string _AddChar(char ch)
	{
		// Enter = 13
		if (ch == (char)KeyCode.Return)
		{
			// Return hands back the whole buffer and starts a new one.
			string temp = new string(_commandChar.ToArray());
			_commandChar = new List<char>();
			return temp;
		}	
		if (ch == (char)KeyCode.Backspace)// Back
		{
			// Backspace removes the character before the insert position; keys at an out-of-range
			// position are ignored. The caret is not moved here, since _DrawVirtualKey shifts it
			// by the change in length.
			if (_commandChar.Count > 0 && _textPositionConsoleInsert > 0 && _textPositionConsoleInsert <= _commandChar.Count)
			{
				_commandChar.RemoveAt(_textPositionConsoleInsert - 1);
			}
		}
		else 
		{
			if (_textPositionConsoleInsert >= 0 && _textPositionConsoleInsert <= _commandChar.Count)
			{
				_commandChar.Insert(_textPositionConsoleInsert, ch);
			}
		}
		return null;
	}

	void _DrawShortVirtualKey(float offsetX)
	{
		Vector2 boffset = new Vector2(10, 10) * _scale;
		float textHeight = 80;
		float buttonWidth = 120;

		// The quick commands are raised by 100×scale to leave room for the text field and its ok
		// button.
		Rect posBackCmd = _DrawQuickCommand(offsetX, -100 * _scale);

		Rect posSpaceConsole = new Rect(boffset.x + _screenDeltaX + offsetX, posBackCmd.y - boffset.y - textHeight, _sizeScreen.x - boffset.x * 2 - buttonWidth, textHeight);
		string typed = _gui.Console_Label(posSpaceConsole, _commandStrCache, string.Empty, !string.IsNullOrEmpty(_error), _selectScreen == 0);
		// Typed text replaces the character buffer, so the two keyboard modes share one command.
		if (typed != _commandStrCache)
		{
			_commandChar = new List<char>(typed.ToCharArray());
			_commandStrCache = typed;
		}

		Rect posSpaceButton = posSpaceConsole;
		posSpaceButton.x = posSpaceConsole.x + posSpaceConsole.width + boffset.x;
		posSpaceButton.width = _sizeScreen.x - posSpaceConsole.width - boffset.x * 3;

		// The ok button runs the text and clears the shown string.
		if (_gui.Button(posSpaceButton, posSpaceButton, "ok", 2, true) == 2)
		{
			if (!string.IsNullOrEmpty(_commandStrCache))
			{
				_CheckCommand(_SerializeCommand(_commandStrCache));
				_commandStrCache = string.Empty;
			}
		}
	}

	/// <summary>
	/// Builds the on-screen keyboard from _key, sizing keys by the widest row. It returns the key
	/// pressed this frame, or else the still-unconsumed _pressedChar.
	/// </summary>
	char _DrawVirtualKey(float offsetX)
	{
		Vector2 boffset = new Vector2(10, 10) * _scale;
		float hintMargin = 20 * _scale;
		

		TextEditor editor;

		Vector2 keyboardSize = default(Vector2);
		char pressed = _pressedChar;

		float maxColumns = 0;
		for (int i = 0; i < _key.GetRowLength(); i++)
		{
			if (_key.GetColLength(i) > maxColumns)
			{
				maxColumns = _key.GetColLength(i);
			}
		}
		// Keys are width / widest row wide and 1.1 times that tall; width 1000 with a 10-key row
		// gives 100x110 keys.
		float sizeButton = _sizeScreen.x / maxColumns;
		float heightButton = sizeButton * 1.1f;
		keyboardSize.x = _sizeScreen.x;
		keyboardSize.y = heightButton * _key.GetRowLength();

		int lenJ = 0;
		// parsing string 
		if (_commandStrCache.Length != _commandChar.Count)
		{
			// A length mismatch means _AddChar changed the buffer, so the cache is rebuilt and the
			// caret moves by the difference. Inserting into 3 chars gives -1, moving it right one;
			// Return moves it back to the prefix.
			int dif = _commandStrCache.Length - _commandChar.Count;
			_commandStrCache = new string(_commandChar.ToArray()).ToLower();

			_textPositionConsole -= dif;
			if (_textPositionConsole < _commandPrefix.Length)
			{
				_textPositionConsole = _commandPrefix.Length;
			}
			_textPositionConsoleInsert = _textPositionConsole - _commandPrefix.Length;
		}

		// Forces the caret of the focused IMGUI text editor before the label draws, so it shows at
		// the tracked position.
		editor = GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl) as TextEditor;
		editor.selectPos = _textPositionConsole;
		editor.pos = _textPositionConsole;
		string typed = _gui.Console_Label(new Rect(boffset.x + _screenDeltaX + offsetX, _sizeScreen.y - keyboardSize.y - heightButton * 0.8f - boffset.y, _sizeScreen.x - boffset.x * 2, heightButton * 0.8f), _commandStrCache, _commandPrefix, !string.IsNullOrEmpty(_error), _selectScreen == 0);
		if (typed != _commandStrCache)
		{
			_commandChar = new List<char>(typed.ToCharArray());
			_commandStrCache = typed;
		}

		// After drawing, a caret the user moved in the field is read back, clamped past the
		// prefix.
		editor = GUIUtility.GetStateObject(typeof(TextEditor), GUIUtility.keyboardControl) as TextEditor;
		if (editor.pos != 0)
		{
			// set new caret position
			if (_textPositionConsole != editor.pos)
			{
				_textPositionConsole = editor.pos;

				if (_textPositionConsole < _commandPrefix.Length)
				{
					_textPositionConsole = _commandPrefix.Length;
				}
				_textPositionConsoleInsert = _textPositionConsole - _commandPrefix.Length;
			}
		}

		for (int i = 0; i < _key.GetRowLength(); i++)
		{
			float length = sizeButton * _key.GetColLength(i);
			
			// Each row is centered horizontally.
			float deltaLeft = (_sizeScreen.x - length) / 2;
			float defTop = _sizeScreen.y - keyboardSize.y;
			for (int j = 0; j < _key.GetColLength(i); j++)
			{				
				if (!_key.IsSpecial(i, j))
				{
					// Special keys draw nothing; a double one makes the next key start one cell
					// further left and span one more cell, so one double special before key 5
					// draws it over cells 4 and 5.
					Rect backB = new Rect(deltaLeft + (j - lenJ) * sizeButton + _screenDeltaX + offsetX,
					                        defTop + i * heightButton,
					                        sizeButton * (lenJ + 1),
					                        heightButton);
					Rect tbutB = backB;
					tbutB.x += boffset.x/2;
					tbutB.y += boffset.y/2;
					tbutB.width -= boffset.x;
					tbutB.height -= boffset.y;
					lenJ = 0;
					int buttonState = _gui.Button(tbutB, backB, _key.GetName(i, j), 1, false);
					
					if (buttonState == 2)
					{
						pressed = _key.GetCode(i, j);
					}
					else if (buttonState == 1)
					{
						// Hovered keys show an enlarged hint above them only at scale 1 or less;
						// names longer than two characters get a margin three times wider.
						if (_scale <= 1)
						{
							Rect hintRect = new Rect(tbutB);
							hintRect.y -= heightButton + boffset.y * 3;
							
							float widthFactor = 1;
							if (_key.GetName(i, j).Length > 2)
							{
								widthFactor = 3;
							}
							
							hintRect.x -= hintMargin * widthFactor;
							hintRect.y -= hintMargin;
							hintRect.width += hintMargin * 2 * widthFactor;
							hintRect.height += hintMargin * 2;
							_gui.Button_Label(hintRect, _key.GetName(i, j));
						}
					}
				}
				else
				{
					if (_key.IsDouble(i, j))
					{
						lenJ++;
					}
				}
			}
		}

		return pressed;
	}

#endregion

	// Java Linker
#region Java Linker
	private static JavaBridge                       _javaBridge = new JavaBridge();
	/// <summary>
	/// A shared bridge created by the static field initializer, so it exists even before Init.
	/// </summary>
	public static JavaBridge javaBridge
	{
		get
        {
            return _javaBridge;
        }
	}
	public static Console inst
	{
		get
        {
            return _inst;
        }
	}
#endregion

#region Screen options
	/// <summary>
	/// Values are negated screen offsets. LeftDiapasonScreen shares -1 with Objects and
	/// RightDiapasonScreen shares 1 with Log, so Update's switch names only the first three.
	/// </summary>
	private enum ScreenOpt
	{
		Command = 0,
		Log = 1,
		Objects = -1,
		LeftDiapasonScreen = -1,
		RightDiapasonScreen = 1
	}
#endregion
	/// <summary>
	/// Node in the rebuilt hierarchy; equality and hashing use the wrapped GameObject, so sets find
	/// the same object across rebuilds. Hashing needs a non-null go, which every row node has and
	/// only the synthetic root lacks.
	/// </summary>
	public class GameObjectTree
	{
		public GameObject  go = null;
		public GameObjectTree parent = null;
		public GameObjectTree[] childs = null;
		public GameObjectTree()
		{}
		public GameObjectTree(GameObject go, GameObjectTree parent, GameObjectTree[] childs)
		{
			this.go = go;
			this.parent = parent;
			this.childs = childs;
		}

		public override int GetHashCode()
		{
			return go.GetHashCode();
		}

		public override bool Equals(System.Object obj)
		{
			return ((GameObjectTree)obj).go == go;
		}
	}


	/// <summary>
	/// Virtual keyboard state.
	/// </summary>
	public enum VirtualKeyboardState
	{
		/// <summary>
		/// The max virtual keyboard state.
		/// </summary>
		Max = 0,
		/// <summary>
		/// The minimize virtual keyboard state.
		/// </summary>
		Mini = 1
	}
}
