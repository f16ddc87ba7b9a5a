using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The tutorial script of level 1-1 (a Helper in the scene, see example/Scenes.Tutorial.cs) played from the
// start, and the rules of Helper's script language that it rests on, run by the engine's frames.
public class TutorialTests
{
	const string TIPS = "GameScreen/downLeftContainer/tips";
	const string ARROWS = "GameScreen/arrowContainer";

	/// <summary>
	/// Null until the GameScreen page exists, which the first wait below allows for.
	/// </summary>
	static GameScreen Screen { get { return Managers.GetGUI().GetPage("GameScreen") as GameScreen; } }

	// The arrow clips drawn on GameScreen.
	static int ArrowsShown()
	{
		var arrows = (pumpkin.display.DisplayObjectContainer)Player.Find(ARROWS);
		int shown = 0;
		for (int i = 0; i < arrows.numChildren; i++)
			if (arrows.getChildAt(i).visible) shown++;
		return shown;
	}

	// The arrow the script shows (it keeps it in bx), pointing from the fox at the target.
	static bool PointsAt(Helper script, GameObject fox, string target)
	{
		// Null whenever bx holds something that is not an MArrow.
		var arrow = script.bx as MArrow;
		// A parent means the arrow's clip is attached, and exactly one arrow may be visible.
		return arrow != null && arrow.mc.parent != null && ArrowsShown() == 1
			&& arrow.target1 == fox.transform && arrow.target2 != null && arrow.target2.name == target;
	}

	static bool Voice(string line)
	{
		// A playing voice line shows up as a scene object named after its clip path.
		return Host.SceneObjects.Any(go => go.name == "Audio:Sounds/voice/en/tutorial/" + line);
	}

	static void Tap(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		// Clamped to 10..1014 by 10..758, so a target outside the view still gives a touch at the
		// nearest edge.
		Player.Touch(Mathf.Clamp(p.x, 10f, 1014f), Mathf.Clamp(p.y, 10f, 758f), 0f);
		// Two frames let the touch be taken in.
		Player.Run(Player.FRAME * 2);
	}

	// The job: once the level has loaded, an arrow leads from the fox to the chicken and the assistant says to
	// catch it; caught, the arrow leads to the checkpoint zone instead, with the next line; scored, the arrow
	// goes and the assistant says well done.
	[Fact]
	public void TheArrowLeadsToTheChickenThenToTheCheckpointAndGoesWhenItIsScored()
	{
		Session.Start("Level_1_1");
		Assert.True(Session.RunUntil(() => !Application.isLoadingLevel && Managers.GetLevel() != null && Screen != null, 10f));
		Assert.True(Session.RunUntil(() => {
			// Clicks the tips away for as long as the tutorial shows them, until play begins.
			if (Screen.IsTutorial()) Player.Click(TIPS);
			return Managers.GetApp().isPlay;
		}, 15f));
		var script = (Helper)Object.FindObjectOfType(typeof(Helper));
		GameObject fox = GameObject.Find("Fox"), chicken = GameObject.Find("Chicken1");
		LevelManager level = Managers.GetLevel();

		Assert.True(Session.RunUntil(() => PointsAt(script, fox, "Chicken1"), 5f));
		Assert.True(Session.RunUntil(() => Voice("catch_chicken") && Player.Show().Contains("arrows:"), 4f));

		Tap(chicken.transform.position);
		Assert.True(Session.RunUntil(() => fox.GetComponent<FoxAI>().IsCargo(), 5f));
		Assert.True(Session.RunUntil(() => PointsAt(script, fox, "Checkpoint(Clone)"), 1f));
		Assert.True(Session.RunUntil(() => Voice("bring_to_checkpoint"), 2f));

		// Taps 4 units above the checkpoint height every half second, for up to 8 s, to lift the
		// fox until the chicken counts as scored.
		for (float t = 0f; t < 8f && level.GetCatchChickens() == 0; t += 0.5f)
		{
			Tap(new Vector3(fox.transform.position.x, level.checkpointHeight + 4f, fox.transform.position.z));
			Player.Run(0.5f);
		}
		Assert.Equal(1, level.GetCatchChickens());
		Assert.True(Session.RunUntil(() => ArrowsShown() == 0, 1f));
		Assert.DoesNotContain("arrows:", Player.Show());
		Assert.True(Session.RunUntil(() => Voice("well_done"), 2f));
	}

	// A script run by the engine in a scene with the game's managers; Helper runs while the game plays (the
	// menu explores: AppManager is set playing).
	static Helper Run(string code, params Helper.EditorReference[] references)
	{
		Session.Start("Menu_Screen");
		Host.Step(Player.FRAME);
		// Helper runs only while the game plays, so the menu is set playing.
		Managers.GetApp().PlayGame();
		var script = new GameObject("Script").AddComponent<Helper>();
		script.SetGlobalReference(new List<Helper.EditorReference>(references));
		script.Compile(code);
		// Gives the script its first updates, which run it up to the WAIT loop.
		Step(4);
		return script;
	}

	static void Step(int frames)
	{
		for (int i = 0; i < frames; i++) Host.Step(Player.FRAME);
	}

	// Comparisons leave their result in ax; a jump goes to the line its label leads, the lines between are
	// skipped; a label alone on a line leads the next command; a jump back ends the run until the next update,
	// so a loop waits for the world (here bx, set from outside) to change.
	[Fact]
	public void ComparisonsLeaveTheirResultInAxAndJumpsGoToTheirLabels()
	{
		Helper script = Run(
			"LESS 2 3            // 2 < 3\n" +
			"MOV cx ax\n" +
			"MORE 2 3; IFNOT ax OVER\n" +
			"MOV cx 'not skipped'\n" +
			"OVER:\n" +
			"WAIT: IS bx 'go'\n" +
			"IFNOT ax WAIT\n" +
			"IS seven 7\n" +
			"MOV bx 'went'\n",
			new Helper.EditorReference("seven", null));
		// Still true, which shows that the MOV between IFNOT and OVER was skipped.
		Assert.Equal(true, script.cx);
		Assert.Equal(false, script.ax);
		// bx is still null, so the loop is waiting for it.
		Assert.Null(script.bx);

		script.bx = "go";
		Step(4);
		Assert.Equal("went", script.bx);
		Assert.Equal(false, script.ax);	// the slot "seven" holds nothing
		Assert.Equal(true, script.cx);
	}

	// A line whose command the language does not know stops the compile with "Unknow command symbol: <it> at
	// <line>" (lines counted without blank and comment-only ones); in a scene the engine logs it from Awake
	// and the script has no code to run.
	[Fact]
	public void AnUnknownCommandIsReportedWithItsLine()
	{
		Helper script = Run("MOV bx 1");
		var e = Assert.Throws<System.Exception>(() => script.Compile("MOV bx 1\n\n// then\nFOO bx\nJMP END"));
		// Lines count from 0 and skip the blank and comment lines: MOV is 0, FOO is 1.
		Assert.Equal("Unknow command symbol: FOO at 1", e.Message);

		Host.RegisterPrefab("BadScript", () => {
			var go = new GameObject("BadScript");
			go.AddComponent<Helper>().originalCodeEditor = "WAITLOADING\nfoo";
			return go;
		});
		// Only exceptions raised after this point are searched, so earlier ones cannot match.
		int before = Host.Exceptions.Count;
		var bad = ((GameObject)Object.Instantiate(Resources.Load("BadScript"))).GetComponent<Helper>();
		Step(4);
		Assert.Contains(Host.Exceptions.Skip(before), x => x.Message == "Unknow command symbol: foo at 1");
		// A failed compile leaves no code to run.
		Assert.Null(bad.streamCode);
	}
}
