using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;
using static Session;
using pumpkin.display;
using pumpkin.text;

// After a level of "Forest glade" is played (through the example's scenes, by touch): the WinScreen and its
// score, stars and saved progress, the FailScreen, locations opened by stars, achievements.
// Flights and screens run in real time (the camera and the GUI time themselves with the clock); where only
// the level's clock has to move on (time running out, a noise alarm), frames are stepped without waiting.
public class AfterLevelTests
{
	const string TIPS = "GameScreen/downLeftContainer/tips";
	const string WIN = "WinScreen/content/";
	const string ACHI = "GameScreen/downCenterContainer/achi";

	/// <summary>
	/// Inside this class this name hides UnityEngine.Screen. It is null while the GUI has no
	/// GameScreen page.
	/// </summary>
	static GameScreen Screen { get { return Managers.GetGUI().GetPage("GameScreen") as GameScreen; } }
	static AppManager App { get { return Managers.GetApp(); } }

	// Starts the game in a level with these saved values ("key<TAB>int<TAB>value" lines, as PlayerPrefs keeps
	// them) and plays once it is loaded and its tips are closed.
	static void Start(string level, params string[] saved)
	{
		Session.Start(level, saved);
		PlayWhenLoaded();
	}

	static void PlayWhenLoaded()
	{
		// The && order means Screen and IsLateLoaded are read only once loading has ended and a
		// level exists.
		Assert.True(Session.RunUntil(() => !Application.isLoadingLevel && Managers.GetLevel() != null && Screen != null && Managers.GetGUI().IsLateLoaded(), 10f));
		// The tips are clicked on every poll they show in, because play only starts once they are
		// closed.
		Assert.True(Session.RunUntil(() => {
			if (Screen.IsTutorial()) Player.Click(TIPS);
			return App.isPlay;
		}, 15f));
	}

	static void Frame() { Host.Step(Player.FRAME); Player.Busy(Player.FRAME); }

	static bool StepUntil(Func<bool> done, float seconds)
	{
		// At most seconds * 30 frames, so 3 seconds allow up to 90. done is checked before each
		// frame and once more at the end.
		for (int i = 0; i < seconds * 30f && !done(); i++) Frame();
		return done();
	}

	// Taps toward a world point every half second until the condition holds (a point off the screen is tapped
	// where the line from the fox to it leaves the screen).
	static bool FlyUntil(Func<Vector3> target, Func<bool> done, float seconds)
	{
		Transform fox = GameObject.Find("Fox").transform;
		// One tap per half second, so 15 seconds allow up to 30 taps.
		for (float t = 0f; t < seconds && !done(); t += 0.5f)
		{
			Vector3 from = Camera.main.WorldToScreenPoint(fox.position), to = Camera.main.WorldToScreenPoint(target());
			// k is the fraction of the way from the fox to the target where the line leaves the
			// 1024x768 screen less a 10-pixel margin. For example, from.x 500 and to.x 2000 give k
			// = 514 / 1500 ≈ 0.34, a tap at x 1014.
			float k = 1f;
			if (to.x > 1014f) k = Mathf.Min(k, (1014f - from.x) / (to.x - from.x));
			if (to.x < 10f) k = Mathf.Min(k, (10f - from.x) / (to.x - from.x));
			if (to.y > 758f) k = Mathf.Min(k, (758f - from.y) / (to.y - from.y));
			if (to.y < 10f) k = Mathf.Min(k, (10f - from.y) / (to.y - from.y));
			// A negative k (the fox itself off the screen) becomes 0, and the clamp below still
			// keeps the tap on the screen.
			Vector3 p = from + (to - from) * Mathf.Max(k, 0f);
			Player.Touch(Mathf.Clamp(p.x, 10f, 1014f), Mathf.Clamp(p.y, 10f, 758f), 0f);
			Session.RunUntil(done, 0.5f);
		}
		return done();
	}

	// Catches each prey (the nearest first) and carries it over the checkpoint line (a prey that drowns first
	// is one less to catch), then flies through each star gate: the level succeeds and the WinScreen opens.
	static void PlayToTheEnd()
	{
		LevelManager level = Managers.GetLevel();
		FoxAI fox = GameObject.Find("Fox").GetComponent<FoxAI>();
		// At most ten prey are chased. The tag is searched again each round because caught and
		// drowned prey leave it.
		for (int n = 0; n < 10 && GameObject.FindGameObjectsWithTag("Prey").Length > 0; n++)
		{
			GameObject prey = GameObject.FindGameObjectsWithTag("Prey")
				.OrderBy(p => Vector3.Distance(p.transform.position, fox.transform.position)).First();
			// The count before the catch, so scoring shows as a rise in it.
			int caught = level.GetCatchChickens();
			// Read now for the failure message, because the prey may be destroyed by then.
			string name = prey.name;
			// Once the prey is gone (a destroyed object equals null), the target falls back to the
			// fox's own position.
			Assert.True(FlyUntil(() => prey == null ? fox.transform.position : prey.transform.position,
				() => fox.IsCargo() || prey == null, 15f), "no catch: " + name);
			if (!fox.IsCargo()) continue;	// it drowned on the way: one less to catch
			// The fox keeps its x and z and aims 4 units above the checkpoint line.
			Assert.True(FlyUntil(() => new Vector3(fox.transform.position.x, level.checkpointHeight + 4f, fox.transform.position.z),
				() => level.GetCatchChickens() > caught, 10f), "not scored: " + name);
		}
		foreach (TriggerZone gate in Object.FindObjectsOfType(typeof(TriggerZone)))
		{
			// A gate passed shows, like a delivered prey, as a rise in GetCatchChickens.
			int caught = level.GetCatchChickens();
			Assert.True(FlyUntil(() => gate.transform.position, () => level.GetCatchChickens() > caught, 8f));
		}
		Assert.True(Session.RunUntil(() => Screen.messageEndGame != null, 3f));
		Assert.IsType<MessageOnLevelSuccess>(Screen.messageEndGame);
	}

	// Clicks a button until what it does is seen (a button still fading in takes no clicks).
	static void ClickUntil(string path, Func<bool> done, float seconds = 6f)
	{
		// Short-circuit: nothing is clicked once done holds, and done is checked right after a
		// click, so a click that works ends the wait at once.
		Assert.True(Session.RunUntil(() => done() || Player.Click(path) && done(), seconds));
	}

	static bool Loaded(string scene)
	{
		return Application.loadedLevelName == scene && !Application.isLoadingLevel && Managers.GetGUI() != null;
	}

	static string Text(string path)
	{
		var text = Player.Find(path) as TextField;
		return text == null ? null : text.text;
	}

	static string Label(string path)
	{
		var clip = Player.Find(path) as MovieClip;
		return clip == null ? null : clip.currentLabel;
	}

	static string Counter()
	{
		// The five digit fields s0 to s4 joined, compared with the score as "00000". For example,
		// 1234 gives "01234".
		return string.Concat(Enumerable.Range(0, 5).Select(i => Text(WIN + "counter/s" + i)));
	}

	// Job: the first level won with time to spare. The time left is counted into the score (10 points a
	// second), which reaches the level's three-star score; the WinScreen counts up to it and shows three
	// stars and the new high score; the best score, the location's and the total are saved, the level is
	// complete and the next one open. "next" loads it.
	[Fact]
	public void AWinCountsTheTimeBonusGivesThreeStarsSavesAndNextLoadsTheNextLevel()
	{
		Start("Level_1_1");
		LevelManager level = Managers.GetLevel();
		PlayToTheEnd();
		Assert.True(Session.RunUntil(() => Managers.GetGUI().IsPage("WinScreen"), 2f));
		int caught = 300;	// the chicken's 200 and the star gate's 100
		// The cast drops a fraction of a point. With 20 seconds left at 10 points a second this is
		// 300 + 200 = 500.
		Assert.Equal((int)(caught + level.GetCurrentTime() * LevelManager.timeCostScore), level.score);
		Assert.True(level.score >= level.starScore.n3);
		Assert.Equal(3, level.starThisGame);

		Assert.True(Session.RunUntil(() => Player.Find(WIN + "highScoreSeal") != null, 8f));	// after the stars
		Assert.NotNull(Player.Find(WIN + "star3"));
		Assert.Equal(level.score.ToString("00000"), Counter());
		// No scores were saved before, so the level's best, the location's and the total all equal
		// this one score.
		Assert.Equal(level.score, App.GetScoreBest("Forest glade", 1));
		Assert.Equal((uint)level.score, App.GetLocationScoreBest(1));
		Assert.Equal((uint)level.score, App.GetTotalScore());
		Assert.Equal(3u, App.GetStarCount("Forest glade", 1));
		Assert.True(App.IsCompleteLevel("Forest glade", 1));
		Assert.False(App.IsLockLevel("Forest glade", 2));
		Assert.Equal(level.score, PlayerPrefs.GetInt("Locations/Forest glade/Level_1/scoreBest"));
		Assert.Equal(0, PlayerPrefs.GetInt("Locations/Forest glade/Level_2/isLock"));

		ClickUntil(WIN + "nextButton", () => Loaded("Level_1_2"));
		Assert.Equal(2u, App.targetLoadLevelNum);
	}

	// Job: the last level of the last location ("Pond": winter is switched off) is won; "next" has no level
	// to load, so the game goes back to the menu, which shows the CreditsScreen.
	[Fact]
	public void WinningTheLastLevelOfTheLastLocationShowsTheCreditsInTheMenu()
	{
		Start("Level_3_21", Won("Forest glade", 1, 21).Concat(Won("Chickyard", 1, 6)).Concat(Won("Pond", 1, 20)).ToArray());
		Assert.True(App.IsEndLevels(3, 21));
		PlayToTheEnd();
		Assert.False(App.IsCanLoadNextLevel());
		ClickUntil(WIN + "nextButton", () => Loaded("Menu_Screen"), 10f);
		Assert.True(Session.RunUntil(() => Managers.GetGUI().state == "CreditsScreen", 3f));
		Assert.False(AppManager.isTheLastLeveLComplete);	// shown once: the next visit opens as usual
		Assert.True(App.IsCompleteLevel("Pond", 21));
	}

	// Job: the level's clock runs out (MessageOnLevelFail "timeout"): the FailScreen says "time out"; failing
	// opened the next level, and "skip" loads it.
	[Fact]
	public void TheTimeRunsOutTheFailScreenSaysSoAndSkipLoadsTheNextLevel()
	{
		Start("Level_1_1");
		// A budget of the time left plus 3 seconds of stepped frames.
		Assert.True(StepUntil(() => Screen.messageEndGame != null, Managers.GetLevel().GetCurrentTime() + 3f));
		Assert.Equal("timeout", Assert.IsType<MessageOnLevelFail>(Screen.messageEndGame).reason);
		// The clock stops at zero; it does not go negative.
		Assert.Equal(0f, Managers.GetLevel().GetCurrentTime());
		Assert.True(Session.RunUntil(() => Player.Find("FailScreen/skipButton") != null, 3f));
		Assert.NotNull(Player.Find("FailScreen/head/TextTimeout"));
		Assert.Null(Player.Find("FailScreen/head/TextNoise"));
		Assert.False(App.IsLockLevel("Forest glade", 2));
		ClickUntil("FailScreen/skipButton", () => Loaded("Level_1_2"));
	}

	// A noise alarm that lasts (running prey hold the noise at 1) fails the level with "noise" once it has
	// lasted the level's alarmTimeout, not before: the FailScreen says "too noisy"; "restart" plays the level
	// again from its start.
	[Fact]
	public void TooMuchNoiseTheFailScreenSaysSoAndRestartReplaysTheLevel()
	{
		Start("Level_1_1");
		LevelManager first = Managers.GetLevel();
		// Set before any frame is stepped, so the alarm counts from the level's start.
		first.fixedNoise = 1f;
		// Half a second short of alarmTimeout, so the level must not have failed yet.
		StepUntil(() => Screen.messageEndGame != null, first.alarmTimeout - 0.5f);
		Assert.Null(Screen.messageEndGame);
		Assert.True(StepUntil(() => Screen.messageEndGame != null, 3f));
		Assert.Equal("noise", Assert.IsType<MessageOnLevelFail>(Screen.messageEndGame).reason);
		Assert.True(Session.RunUntil(() => Player.Find("FailScreen/restartButton") != null, 3f));
		Assert.NotNull(Player.Find("FailScreen/head/TextNoise"));
		// Requiring a new LevelManager keeps the old Level_1_1 from satisfying the wait.
		ClickUntil("FailScreen/restartButton", () => Managers.GetLevel() != first && Loaded("Level_1_1"));
		PlayWhenLoaded();
		Assert.Equal(0, Managers.GetLevel().score);
		Assert.Equal(0f, Managers.GetLevel().noise);
		// Compared after rounding to whole seconds, so the few frames already played don't matter.
		Assert.Equal(Managers.GetLevel().GetTimeForLevel(), Managers.GetLevel().GetCurrentTime(), 0);
	}

	// Job: with 39 stars saved, a win brings the total past the 40 "Chickyard" needs: it unlocks (its first
	// level is open and saved so), and the GameScreen shows the "new chapter" message with its name. "menu"
	// returns to the LevelScreen of "Forest glade", where the level shows its stars.
	[Fact]
	public void StarsReachingALocationsNeedUnlockItAndTheGameScreenShowsTheNewChapter()
	{
		Start("Level_1_1", Won("Forest glade", 2, 14));	// 1-1 failed and skipped, 2 to 14 won
		Assert.Equal(39, App.GetTotalStarSummary());
		Assert.True(App.IsLockLocation(2));
		PlayToTheEnd();
		Assert.True(Session.RunUntil(() => Text(ACHI + "/head") != null, 3f));
		Assert.Equal(Localization.Get(Labels.locationKey2), Text(ACHI + "/head"));
		Assert.Equal(Localization.Get(Labels.newChapter), Text(ACHI + "/body"));
		Assert.Equal("loc2", Label(ACHI + "/ico"));
		Assert.False(App.IsLockLocation(2));
		Assert.Equal(0, PlayerPrefs.GetInt("Locations/Chickyard/Level_1/isLock"));
		Assert.True(App.IsLockLocation(3));

		ClickUntil(WIN + "menuButton", () => Loaded("Menu_Screen"));
		Assert.True(Session.RunUntil(() => Managers.GetGUI().state == "LevelScreen", 3f));
		Assert.Equal(Localization.Get(Labels.locationKey1), Text("LevelScreen/backgroundContainer/Descript/innerText"));
		Assert.Equal("star3", Label("LevelScreen/contentContainer/LevelButtonExtend/content/star"));
	}

	// Job: the tenth prey caught completes "Rookie" (catch_1): the GameScreen shows it after "Take Off" (a total
	// score past 1000), both on the WinScreen, and its count is kept in the saved options. "restart" plays the
	// level again from its start; "Rookie" is not announced again.
	[Fact]
	public void TheTenthCatchEarnsRookieShownInTheGameScreenAndKeptInTheSavedOptions()
	{
		// Saved at 9, so one catch makes ten. A total of 1000, so this win passes it for "Take
		// Off".
		Start("Level_1_1", Saved("Achievements/catch_1/state", 9), Saved("Locations/Game/totalScore", 1000));
		PlayToTheEnd();
		Assert.True(Session.RunUntil(() => Text(ACHI + "/head") != null, 3f));
		Assert.Equal(Localization.Get("takeOff"), Text(ACHI + "/head"));
		// "Rookie" replaces "Take Off" in the same place, so this waits for the second message.
		Assert.True(Session.RunUntil(() => Text(ACHI + "/head") == Localization.Get("rookie"), 8f));
		Assert.Equal(Localization.Get(Labels.newAchievement), Text(ACHI + "/body"));
		Assert.Equal(10, PlayerPrefs.GetInt("Achievements/catch_1/state"));
		Assert.Equal(1, PlayerPrefs.GetInt("Achievements/catch_2/state"));

		LevelManager first = Managers.GetLevel();
		ClickUntil(WIN + "restartButton", () => Managers.GetLevel() != first && Loaded("Level_1_1"), 8f);
		PlayWhenLoaded();
		Assert.Equal(0, Managers.GetLevel().score);
		Assert.Equal(0, Managers.GetLevel().GetCatchChickens());
		PlayToTheEnd();
		// Nothing is announced within 3 seconds, because catch_1 is already complete.
		Assert.False(Session.RunUntil(() => Text(ACHI + "/head") != null, 3f));
		Assert.Equal(10, PlayerPrefs.GetInt("Achievements/catch_1/state"));
		// catch_2 keeps counting past Rookie: one more per win.
		Assert.Equal(2, PlayerPrefs.GetInt("Achievements/catch_2/state"));
	}
}
