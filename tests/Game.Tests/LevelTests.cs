using UnityEngine;
using Xunit;

// A level of "Forest glade" played through the example's scenes: the menu's AppManager loads "Level_1_1"
// (as LevelScreen's button does), the tutorial tips are closed, and the player steers by touch.
public class LevelTests
{
	const string TIPS = "GameScreen/downLeftContainer/tips";
	const string PAUSE = "GameScreen/content/upLeftContainer/pauseButton";
	const string PLAY = "GameScreen/content/upLeftContainer/playButton";
	const string REPLAY = "GameScreen/content/upLeftContainer/replayButton";
	const string HELP = "GameScreen/content/upLeftContainer/helpButton";
	const string JOYSTICK = "GameScreen/content/Joystick";

	static GameScreen Screen { get { return Managers.GetGUI().GetPage("GameScreen") as GameScreen; } }

	// Loads the level and plays it.
	static void StartPlaying()
	{
		Session.Start("Level_1_1");
		PlayWhenLoaded();
	}

	// Closes the tutorial tips once they show.
	static void CloseTips()
	{
		// Unlike PlayWhenLoaded, this waits until the tips are actually showing.
		Assert.True(Session.RunUntil(() => !Application.isLoadingLevel && Managers.GetLevel() != null && Screen != null && Screen.IsTutorial(), 10f));
		// The "&& false" keeps this clause false, so TIPS is clicked on every pass; the wait only
		// ends once the tips are seen closed.
		Assert.True(Session.RunUntil(() => !Screen.IsTutorial() || Player.Click(TIPS) && false, 10f));
	}

	// Once the level is loaded, closes the tutorial tips until play starts.
	static void PlayWhenLoaded()
	{
		Assert.True(Session.RunUntil(() => !Application.isLoadingLevel && Managers.GetLevel() != null && Screen != null, 10f));
		Assert.True(Session.RunUntil(() => {
			if (Screen.IsTutorial()) Player.Click(TIPS);
			return Managers.GetApp().isPlay;
		}, 15f));
	}

	// Clicks a button until what it does is seen (a button that is still fading in takes no clicks).
	static void ClickUntil(string path, System.Func<bool> done)
	{
		// "done" is checked before each click and again after it, so a button is never clicked
		// once its effect is seen.
		Assert.True(Session.RunUntil(() => done() || Player.Click(path) && done(), 4f));
	}

	static void Pause()
	{
		// The pause counts only once the play button is there to take the next click.
		ClickUntil(PAUSE, () => Managers.GetApp().isExplore && Player.Find(PLAY) != null);
	}

	// Taps the screen where a world point shows (kept on the screen).
	static void TapAt(Vector3 world)
	{
		Vector3 p = Camera.main.WorldToScreenPoint(world);
		Player.Touch(Mathf.Clamp(p.x, 10f, 1014f), Mathf.Clamp(p.y, 10f, 758f), 0f);
		Player.Run(Player.FRAME * 2);
	}

	// Taps toward a world point every half second until the condition holds.
	static bool FlyUntil(System.Func<Vector3> target, System.Func<bool> done, float maxSeconds)
	{
		// A tap every half second: 8 seconds gives taps at 0 to 7.5, which is 16 taps, then one
		// last check.
		for (float t = 0f; t < maxSeconds; t += 0.5f)
		{
			if (done()) return true;
			TapAt(target());
			Player.Run(0.5f);
		}
		return done();
	}

	// The job: tap the chicken, the fox dives on it and picks it up; tap above the checkpoint line, the fox
	// carries it over and it scores its ScoreItem's points and counts as caught; through the star gate every
	// target is taken, and the level succeeds: MessageOnLevelSuccess reaches GameScreen, the WinScreen opens.
	[Fact]
	public void TheFoxCarriesTheChickenOverTheLineAndTheLevelSucceeds()
	{
		StartPlaying();
		LevelManager level = Managers.GetLevel();
		FoxAI fox = GameObject.Find("Fox").GetComponent<FoxAI>();
		GameObject chicken = GameObject.Find("Chicken1");
		float points = chicken.GetComponent<ScoreItem>().score;
		// The star gate counts as a target, so the level has two.
		Assert.Equal(2, level.GetTotalChickens());   // the chicken and the star gate

		TapAt(chicken.transform.position);
		Assert.True(Session.RunUntil(() => fox.IsCargo(), 5f));
		Assert.Equal(fox.transform, chicken.transform.parent);

		Vector3 foxAt = fox.transform.position;
		// The fox's x is read once, so the target stays straight above where the catch happened: 4
		// units over the checkpoint line.
		Assert.True(FlyUntil(() => new Vector3(foxAt.x, level.checkpointHeight + 4f, foxAt.z), () => level.GetCatchChickens() == 1, 8f));
		// The level's score is whole, so the ScoreItem's points are cut to an int before
		// comparing.
		Assert.Equal((int)points, level.score);
		Assert.True(chicken == null);

		Transform gate = GameObject.Find("StarGate").transform;
		Assert.True(FlyUntil(() => gate.position, () => Screen.messageEndGame != null, 8f));
		Assert.IsType<MessageOnLevelSuccess>(Screen.messageEndGame);
		Assert.True(Managers.GetGUI().IsPage("WinScreen"));
	}

	// The pause button stops the clock and lets a finger drag the camera about; play resumes the clock.
	// The help button shows the tips again, and they hold the game until closed.
	[Fact]
	public void PauseStopsTheClockPlayResumesItHelpShowsTheTips()
	{
		StartPlaying();
		LevelManager level = Managers.GetLevel();
		Pause();
		float stopped = level.GetCurrentTime();
		float cameraX = Camera.main.transform.position.x;
		// A 600-pixel drag from right to left moves the camera right.
		Player.Drag(new Vector2(800f, 300f), new Vector2(200f, 300f), 0.5f);
		Player.Run(0.6f);
		Assert.True(Camera.main.transform.position.x > cameraX + 1f);
		Assert.Equal(stopped, level.GetCurrentTime());

		ClickUntil(PLAY, () => Managers.GetApp().isPlay);
		Player.Run(1f);
		// The clock counts down: one second of play takes it more than 0.5 below where it stopped.
		Assert.True(level.GetCurrentTime() < stopped - 0.5f);

		ClickUntil(HELP, () => !Managers.GetApp().isPlay);
		Assert.True(Session.RunUntil(() => Screen.IsTutorial(), 5f));
		float held = level.GetCurrentTime();
		Player.Run(0.5f);
		Assert.False(Managers.GetApp().isPlay);
		// Showing the tips holds the clock as well as play.
		Assert.Equal(held, level.GetCurrentTime());
		Assert.True(Session.RunUntil(() => {
			if (Screen.IsTutorial()) Player.Click(TIPS);
			return Managers.GetApp().isPlay;
		}, 10f));
	}

	// With the keyboard (a saved option no menu offers; it takes effect when the level is restarted from the
	// pause menu) the arrow keys steer the fox and Space dives.
	[Fact]
	public void AfterARestartTheArrowKeysSteerTheFoxAndSpaceDives()
	{
		StartPlaying();
		Managers.GetApp().SetControl(Control.Keyboard);
		LevelManager before = Managers.GetLevel();
		Pause();
		// Loading, or a new LevelManager already in place, shows the replay took effect.
		ClickUntil(REPLAY, () => Application.isLoadingLevel || Managers.GetLevel() != before);
		PlayWhenLoaded();
		Assert.Equal(Control.Keyboard, Managers.GetApp().GetControl());

		Transform fox = GameObject.Find("Fox").transform;
		Vector3 start = fox.position;
		Player.Key(KeyCode.RightArrow, 0.4f);
		Player.Run(0.5f);
		Assert.True(fox.position.x > start.x + 2f);
		// The y is compared to one decimal place: the arrow key moves the fox sideways only.
		Assert.Equal(start.y, fox.position.y, 1);
		Player.Key(KeyCode.Space, 0f);
		Player.Run(0.5f);
		Assert.Equal(FoxAI.AIState.catching, fox.GetComponent<FoxAI>().GetState());
		Assert.True(fox.position.y < start.y - 2f);
	}

	// With the joystick (the saved option, as a player who chose it comes back) a finger pressed on the
	// joystick and dragged right and up pulls its track that way and the fox flies right and up.
	[Fact]
	public void WithTheJoystickADragSteersTheFox()
	{
		Session.Start("Level_1_1");
		Managers.GetApp().SetControl(Control.Joystick);
		// The option is saved after the first start, so this second load reads it as a returning
		// player's level would.
		Session.Resume("Level_1_1");
		PlayWhenLoaded();
		Transform fox = GameObject.Find("Fox").transform;
		Vector3 start = fox.position;
		pumpkin.geom.Rectangle box = Player.Find(JOYSTICK).getBounds(null);
		Vector2 scale = MovieClipOverlayCameraBehaviour.instance.stageScale;
		// The joystick's bounds are in stage units measured down from the top. Scaling by
		// stageScale and flipping y against the screen height gives a touch point in pixels.
		var centre = new Vector2((box.x + box.width / 2) * scale.x, UnityEngine.Screen.height - (box.y + box.height / 2) * scale.y);
		Player.Drag(centre, centre + new Vector2(80f, 40f), 0.5f);
		Player.Run(0.3f);
		// A track x above zero means the drag pulled it to the right.
		Assert.True(Player.Find(JOYSTICK + "/track").x > 0f);
		Player.Run(0.5f);
		Assert.True(fox.position.x > start.x + 1f && fox.position.y > start.y + 0.5f, "fox at " + fox.position);
	}

	// A level with a "CameraPath": once the tips are closed the camera flies over the level from the path's
	// first point while the game waits in explore mode; at the path's end play starts.
	[Fact]
	public void TheCameraFliesOverTheLevelThenPlayStarts()
	{
		// One won level opens "Level_1_2".
		Session.Start("Level_1_2", Session.Won("Forest glade", 1, 1));
		Transform path = GameObject.Find("CameraPath").transform;
		Transform camera = Camera.main.transform;
		CloseTips();
		Assert.True(Session.RunUntil(() => Managers.GetApp().isExplore, 2f));
		Player.Run(0.5f);
		Assert.True(Managers.GetApp().isExplore);
		float x = camera.position.x;
		// The flight starts more than 5 units right of the fox and ends more than 5 units further
		// left.
		Assert.True(x > GameObject.Find("Fox").transform.position.x + 5f);
		Assert.True(Session.RunUntil(() => Managers.GetApp().isPlay, 6f));
		Assert.True(camera.position.x < x - 5f);
	}
}
