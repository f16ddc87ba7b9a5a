using System.Linq;
using UnityEngine;
using pumpkin.text;
using Xunit;

public class RunnerTests
{
	const string HUD = "GameScreenRunner/content/";

	/// <summary>
	/// The cast gives null for anything that is not a TextField, and reading .text from that
	/// throws.
	/// </summary>
	static string Text(string path) { return (Player.Find(HUD + path) as TextField).text; }

	// The job: the fox flies right with the camera, climbs while a touch is held and falls when it is let go;
	// pause stops it, settings and back, play goes on, pause again and menu: into the main game's menu.
	[Fact]
	public void TheFoxFliesAndThePauseMenuWorksFromTheHud()
	{
		// Set before the start because the menu reads it when it opens.
		BaseGUIManager.isMenuShowFirst = true;	// the main menu comes with its first-time splash
		Session.Start(Scenes.RUNNER);
		Transform fox = GameObject.Find("Fox").transform, cam = GameObject.Find("_MainCameraRunner").transform;
		Player.Run(1f);
		float x = fox.position.x, y = fox.position.y;
		// The touch is held for 1 second, which the following Run covers; after it the touch is
		// let go.
		Player.Touch(500, 400, 1f);
		Player.Run(1f);
		Assert.True(fox.position.y > y + 2f, "climbs while held: " + y + " -> " + fox.position.y);
		Assert.True(fox.position.x > x + 3f && cam.position.x > 8f, "flies right with the camera");
		y = fox.position.y;
		Player.Run(1f);
		Assert.True(fox.position.y < y - 2f, "falls when let go: " + y + " -> " + fox.position.y);
		Assert.True(Player.Click(HUD + "upLeftContainer/pauseButton"));
		Player.Run(0.5f);
		// Taken after the pause has settled, so the exact equality below shows that nothing moved
		// during the pause and the settings screen.
		x = fox.position.x;
		Assert.True(Player.Click(HUD + "upLeftContainer/settingButton"));
		Assert.NotNull(Player.Find("GameScreenRunner"));	// the screen it came from stays up while the view slides
		Player.Run(0.5f);
		Assert.Equal("SettingScreen", ManagersRunner.GetGUI().state);
		Assert.True(Player.Click("BackButton"));
		Player.Run(0.5f);
		Assert.Equal("GameScreenRunner", ManagersRunner.GetGUI().state);
		Assert.Equal(x, fox.position.x);
		Assert.True(Player.Click(HUD + "upLeftContainer/playButton"));
		Player.Run(0.5f);
		Assert.True(fox.position.x > x + 1f);
		Assert.True(Player.Click(HUD + "upLeftContainer/pauseButton"));
		Player.Run(0.5f);
		Assert.True(Player.Click(HUD + "upLeftContainer/menuButton"));
		// Long enough for the menu scene to load and MainScreen to play in.
		Player.Run(3.5f);
		Assert.Equal("Menu_Screen", Application.loadedLevelName);
		Assert.Equal("MainScreen", Managers.GetGUI().state);
	}

	// The fox flies along the ground into the chicken the first piece of ground spawns: its 200 points
	// go to the score, and past a best of 0 they become the best, kept in the saved options.
	[Fact]
	public void ACaughtChickenAddsItsPointsAndAScorePastTheBestBecomesTheBest()
	{
		Session.Start(Scenes.RUNNER);
		LevelManagerRunner level = ManagersRunner.GetLevel();
		Assert.Equal(0, level.score);
		Assert.Equal(0, level.bestScore);
		// Three seconds is enough for the fox to reach the first chicken.
		Player.Run(3f);
		Assert.Equal(200, level.score);
		Assert.Equal("200", Text("upRightContainer/score"));
		Assert.Equal(200, level.bestScore);
		Assert.Equal(200, PlayerPrefs.GetInt("Locations/GameRunner/bestScore"));
	}

	// A score that does not pass the best leaves the best alone.
	[Fact]
	public void AScoreBelowTheBestKeepsTheBest()
	{
		Session.Start(Scenes.RUNNER);
		LevelManagerRunner level = ManagersRunner.GetLevel();
		// Set before the chicken is caught, so the 200 points stay below it.
		level.bestScore = 1000;
		Player.Run(3f);
		Assert.Equal(200, level.score);
		Assert.Equal(1000, level.bestScore);
	}

	// Pause stops the world; replay (from the pause menu) starts again with score 0, the HUD showing the best.
	[Fact]
	public void ReplayStartsAgainWithScoreZero()
	{
		Session.Start(Scenes.RUNNER);
		Player.Run(3f);
		Assert.Equal(200, ManagersRunner.GetLevel().score);
		Assert.True(Player.Click(HUD + "upLeftContainer/pauseButton"));
		Player.Run(0.5f);
		Assert.True(ManagersRunner.GetApp().isPause);
		Assert.True(Player.Click(HUD + "upLeftContainer/replayButton"));
		Player.Run(0.5f);
		Assert.Equal(0, ManagersRunner.GetLevel().score);
		Assert.Equal("0", Text("upRightContainer/score"));
		// The best is still 200 from the catch before the replay.
		Assert.Equal("200", Text("upRightContainer/highScore"));
		Assert.True(ManagersRunner.GetApp().isPlay);
		Assert.True(GameObject.Find("Fox").transform.position.x < 5f, "the fox starts again");
	}

	// Back to a location before its fade-out has ended: it stays shown.
	[Fact]
	public void ALocationChosenAgainDuringItsFadeOutStaysShown()
	{
		Session.Start(Scenes.RUNNER);
		GameObject backdrop = GameObject.Find("Backdrop"), first = backdrop.transform.Find("Location_0").gameObject;
		var locations = backdrop.GetComponent<LocationSwitchRunner>();
		Player.Run(0.1f);
		// Switching to 1 starts location 0 fading out, and going back after 0.3 s falls inside
		// that fade.
		locations.SetActiveLocation(1);
		Player.Run(0.3f);
		locations.SetActiveLocation(0);
		// Waits long enough for any pending fade to end.
		Player.Run(1.5f);
		Assert.True(first.activeSelf);
	}

	// The fourth backdrop location's wind blows to and fro about where it was put, as far right as left.
	[Fact]
	public void TheWindGoesToAndFroAboutItsPlace()
	{
		Session.Start(Scenes.RUNNER);
		// Indexes count from 0, so 3 is the fourth location.
		ManagersRunner.GetLevel().activeLocation = 3;
		Transform wind = null, cam = GameObject.Find("_MainCameraRunner").transform;
		Assert.True(Session.RunUntil(() => (wind = Object.FindObjectsOfType(typeof(BlizzardRunner)).Select(b => ((BlizzardRunner)b).transform)
			.FirstOrDefault(t => t.position.x > cam.position.x + 12f)) != null, 6f));	// one put ahead of the screen
		float x = wind.position.x, left = x, right = x;
		// This samples for up to 6 s, in 0.1 s steps. A destroyed wind compares equal to null
		// through Unity's ==, which ends the loop.
		for (int i = 0; i < 60 && wind != null; i++, Player.Run(0.1f)) { left = Mathf.Min(left, wind.position.x); right = Mathf.Max(right, wind.position.x); }
		Assert.True(left < x - 1.5f && right > x + 1f, left + " .. " + right + " about " + x);
	}

	// The third backdrop location's ground brings a log, then thorns: the fox picks the log up and the thorns prick
	// it (MessageOnPrick): it is knocked back and drops its load.
	[Fact]
	public void APrickKnocksTheFoxBackAndItDropsItsLoad()
	{
		Session.Start(Scenes.RUNNER);
		ManagersRunner.GetLevel().activeLocation = 2;
		GameObject fox = GameObject.Find("Fox");
		var ai = fox.GetComponent<FoxAIRunner>();
		// IsCargo is passed as the condition, so it is checked again on every step.
		Assert.True(Session.RunUntil(ai.IsCargo, 6f), "picks up a log");
		GameObject log = ai.getItem;
		Assert.Equal(fox.transform, log.transform.parent);
		// Stops on the frame the load drops, so the velocity below is read right after the prick.
		for (int i = 0; i < 90 && ai.IsCargo(); i++) Player.Run(Player.FRAME);
		Assert.False(ai.IsCargo());
		Assert.True(fox.rigidbody.velocity.x < 0f, "knocked back: " + fox.rigidbody.velocity);
		Assert.Null(log.transform.parent);
		// The dropped log is still the instantiated clone; it was not destroyed.
		Assert.Equal("Log(Clone)", log.name);
	}
}
