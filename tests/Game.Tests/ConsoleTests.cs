using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The debug console over the main menu, through the start: the player's taps, drags and typing,
// and what its OnGUI screens draw.
public class ConsoleTests
{
	/// <summary>
	/// Seven taps in this order, 10 pixels in from the corners of the 1024x768 screen. Touch y
	/// counts from the bottom.
	/// </summary>
	static readonly Vector2[] Code = {
		new Vector2(10, 10), new Vector2(1014, 10), new Vector2(10, 758), new Vector2(1014, 758),
		new Vector2(10, 758), new Vector2(1014, 10), new Vector2(1014, 758) };

	// The menu with the console's saved options ("Debug/Console/<key>" = 1).
	static void StartWith(params string[] options)
	{
		Session.Start("start");
		foreach (string key in options) PlayerPrefs.SetInt("Debug/Console/" + key, 1);
		// Boot comes after the options are set, because it is given the prefs file to read.
		Player.Boot("start", Host.PlayerPrefsFile);
		Player.Run(1f);
		Assert.Equal("Menu_Screen", Application.loadedLevelName);
	}

	static void TapAt(Vector2 p)
	{
		Player.Touch(p.x, p.y, 0f);
		Player.Run(0.3f);
	}

	// The control as the show command lists it: on the screen, found by its kind and text (the last drawn of the same).
	static GUI.DrawnControl Drawn(string kind, string text)
	{
		// The bounds check drops controls scrolled off the screen. Screen here is
		// UnityEngine.Screen.
		return GUI.drawnControls.LastOrDefault(c => c.kind == kind && c.text == text
			&& c.rect.xMax > 0 && c.rect.x < Screen.width && c.rect.yMax > 0 && c.rect.y < Screen.height);
	}

	static void TapOn(string kind, string text, float fromLeft = -1f)
	{
		GUI.DrawnControl c = Drawn(kind, text);
		Assert.True(c != null, kind + " '" + text + "' is not on the screen");
		// GUI rects count y from the top and touches from the bottom. For example, a centre at y
		// 100 is touched at 768 - 100 = 668.
		TapAt(new Vector2(fromLeft < 0f ? c.rect.center.x : c.rect.x + fromLeft, Screen.height - c.rect.center.y));
	}

	/// <summary>
	/// The keyboard draws "Enter" and the mini text field "ok"; either one means the console is
	/// open.
	/// </summary>
	static bool IsOpen { get { return Drawn("Label", "Enter") != null || Drawn("Label", "ok") != null; } }

	static void Swipe(float fromX, float toX)
	{
		// y 718 is 50 pixels below the top of a 768-high screen.
		Player.Drag(new Vector2(fromX, 718), new Vector2(toX, 718), 0.2f);
		Player.Run(1f);
	}

	// Job 1: the secret code of seven corner taps opens the console; its X closes it.
	[Fact]
	public void SevenCornerTapsOpenTheConsoleAndItsXClosesIt()
	{
		StartWith();
		Assert.False(IsOpen);
		foreach (Vector2 p in Code) TapAt(p);
		Assert.True(IsOpen);
		TapOn("Label", "X");
		Assert.False(IsOpen);
	}

	// A corner out of turn starts the code again.
	[Fact]
	public void ACornerOutOfTurnStartsTheCodeAgain()
	{
		StartWith();
		TapAt(Code[0]);
		TapAt(Code[2]);
		// After the wrong corner, the remaining six corners alone must not open it: the code needs
		// its first corner again.
		foreach (Vector2 p in Code.Skip(1)) TapAt(p);
		Assert.False(IsOpen);
	}

	// Saved "StartOnLoad" opens it at the start; saved "IsPaused" stops the game while it is open.
	[Fact]
	public void SavedOptionsOpenItAtStartAndPauseTheGameWhileOpen()
	{
		StartWith("StartOnLoad", "IsPaused");
		Assert.True(IsOpen);
		// Time is stopped only while the console is open; closing it gives back 1.
		Assert.Equal(0f, Time.timeScale);
		TapOn("Label", "X");
		Assert.False(IsOpen);
		Assert.Equal(1f, Time.timeScale);
	}

	// Job 2: a command typed on the console's keyboard runs the [CommandConsole] method: "load 1 1" loads Level_1_1;
	// in the level (the console stays open) the level's AppManager answers the next command.
	[Fact]
	public void LoadTypedOnTheKeyboardLoadsTheLevel()
	{
		StartWith("StartOnLoad");
		foreach (string key in new[] { "L", "O", "A", "D", "Space", "1", "Space", "1" }) TapOn("Label", key);
		Assert.NotNull(Drawn("TextArea", "> load 1 1"));
		TapOn("Label", "Enter");
		Assert.Equal("Level_1_1", AppManager.GetTargetLoadScene());
		Assert.True(Session.RunUntil(() => Application.loadedLevelName == "Level_1_1" && !Application.isLoadingLevel, 10f));
		Assert.Contains(DebugConsole.listLog, l => l.type == LogDetail.MessType.ConsoleMessage && l.message == "> load 1 1");

		// The typed text is fed in as keyboard input; running lets the GUI take it before Enter is
		// tapped.
		GUI.typedText = "load 1 2";
		Player.Run(0.3f);
		TapOn("Label", "Enter");
		Assert.Equal("Level_1_2", AppManager.GetTargetLoadScene());
		Assert.Equal(2u, Managers.GetApp().targetLoadLevelNum);
	}

	// Job 3 (and job 2's error): a name typed in the mini text field that the console does not know shows as an
	// error on the log screen; tapping the line opens it to its whole text.
	[Fact]
	public void AnUnknownCommandShowsAsAnErrorLineThatOpens()
	{
		DebugConsole.Clear();
		StartWith("StartOnLoad", "VirtualKeyboardState");
		GUI.typedText = "fly away";
		Player.Run(0.3f);
		TapOn("Label", "ok");
		Swipe(900, 100);
		GUI.DrawnControl line = Drawn("Box", "Unknown command: fly");
		Assert.NotNull(line);
		Assert.Equal(LogDetail.MessType.Error, DebugConsole.listLog.Last().type);
		float closed = line.rect.height;
		TapOn("Box", "Unknown command: fly", 10f);	// a log line answers taps on its left third
		// Four times the closed height, equal after rounding to one decimal place.
		Assert.Equal(closed * 4, Drawn("Box", "Unknown command: fly").rect.height, 1);
	}

	// Job 4: the objects screen lists the scene as a tree; fields and properties are edited; an object is cloned,
	// switched off and on, and deleted.
	[Fact]
	public void TheObjectScreenEditsFieldsAndClonesSwitchesAndDeletesObjects()
	{
		StartWith("StartOnLoad");
		Swipe(100, 900);
		TapOn("Box", "CustomGestures");
		TapOn("Box", "DoubleTap");
		TapOn("Box", "TapRecognizer");
		TapRecognizer doubleTap = GameObject.Find("CustomGestures/DoubleTap").GetComponent<TapRecognizer>();
		TapOn("TextArea", "2");
		// The backspace removes the "2"; without a newline the edit is only shown.
		GUI.typedText = "\b7";
		Player.Run(0.2f);
		Assert.Single(GUI.drawnControls, c => c.kind == "TextArea" && c.text == "7");	// on the edited row alone
		// The backspace removes the 7, and the newline commits 3.
		GUI.typedText = "\b3\n";
		Player.Run(0.2f);
		Assert.Equal(3, doubleTap.RequiredTaps);
		TapOn("TextArea", "True");
		// Four backspaces for "True"; below, eight for "Untagged".
		GUI.typedText = "\b\b\b\bfalse\n";
		Player.Run(0.2f);
		Assert.False(doubleTap.enabled);
		TapOn("TextArea", "Untagged");
		GUI.typedText = "\b\b\b\b\b\b\b\bPlayer\n";
		Player.Run(0.2f);
		Assert.Equal("Player", doubleTap.tag);
		Rect rigidbody = GUI.drawnControls.First(c => c.kind == "TextArea" && c.text == "").rect;	// null: can't be set, and says so
		TapAt(new Vector2(rigidbody.center.x, Screen.height - rigidbody.center.y));
		GUI.typedText = "x\n";
		Player.Run(0.2f);
		Assert.StartsWith("Can't set value", DebugConsole.listLog.Last().message);

		TapOn("Box", "AdsPlugin");
		TapOn("Label", "Clone");
		TapOn("Box", "AdsPlugin(Clone)");
		GameObject clone = GameObject.Find("AdsPlugin(Clone)");
		TapOn("Label", "Act/Deact");
		Assert.False(clone.activeSelf);
		// An object switched off leaves the tree.
		Assert.Null(Drawn("Box", "AdsPlugin(Clone)"));
		TapOn("Label", "Act/Deact");
		Assert.True(clone.activeSelf);
		TapOn("Label", "Delete");
		// A deleted object compares equal to null.
		Assert.True(clone == null);
		Assert.Null(Drawn("Box", "AdsPlugin(Clone)"));
	}

	// Job 5: the JavaBridge reaches the registered objects: a method with uint parameters, a property read and set
	// (a value with a dot in it, a number to an int property).
	[Fact]
	public void TheJavaBridgeCallsMethodsAndReadsAndSetsProperties()
	{
		StartWith();
		var output = new StringWriter();
		Player.Do("invoke AppManager.SetTotalScore(120)", output);
		Player.Do("invoke AppManager.GetTotalScore()", output);
		Player.Do("invoke Console.name=Debug.Console", output);
		Player.Do("invoke Console.name", output);
		Player.Do("invoke Nobody.name", output);
		Player.Do("invoke Console.gameObject.layer=5", output);
		// One line per command, with empty lines dropped. A setter and an unknown object both
		// print "(nothing)".
		Assert.Equal(new[] { "(nothing)", "120", "(nothing)", "Debug.Console", "(nothing)", "(nothing)" },
			output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray());
		Assert.Equal(120u, Managers.GetApp().GetTotalScore());
		Assert.Equal(5, GameObject.Find("Debug.Console").layer);
	}

	// The platform side's reset (AppManager.ClearAll through the JavaBridge) forgets the won levels and the best scores.
	[Fact]
	public void TheBridgesResetForgetsWonLevelsAndBestScores()
	{
		Session.Start("Menu_Screen", Session.Won("Forest glade", 1, 2).Append(Session.Saved("Locations/Forest glade/totalScore", 500)).ToArray());
		Assert.True(Managers.GetApp().IsCompleteLevel(1, 2u));
		Assert.Equal(500u, Managers.GetApp().GetLocationScoreBest(1u));
		Player.Do("invoke AppManager.ClearAll()", new StringWriter());
		Assert.False(Managers.GetApp().IsCompleteLevel(1, 2u));
		Assert.Equal(0u, Managers.GetApp().GetLocationScoreBest(1u));
	}
}
