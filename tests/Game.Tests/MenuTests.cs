using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests
{
	// Start to the main menu: the splash fades, MainScreen plays in, the menu music plays.
	[Fact]
	public void StartReachesTheMainMenuWithItsMusicAndLevels()
	{
		Session.Start("start");
		// The play button only exists once the splash has faded and MainScreen has played in, so
		// the wait for it can take up to 8 seconds.
		Assert.True(Session.RunUntil(() => Player.Find("MainScreen/fox/foxAnim/playButton") != null, 8f));
		Assert.Equal("Menu_Screen", Application.loadedLevelName);
		Assert.Equal("MainScreen", Managers.GetGUI().state);
		Assert.NotNull(Player.Find("MainScreen/rightDownContainer/animator/settingButton"));
		Assert.Contains(Host.SceneObjects, go => go.GetComponent<AudioSource>() != null
			&& go.GetComponent<AudioSource>().isPlaying && go.GetComponent<AudioSource>().clip.name == "Sounds/music/menu_theme");
		LevelsInfo levels = AppManager.levelsInfo;
		// Three locations, each with 21 levels.
		Assert.Equal(3u, levels.GetCountLocation());
		foreach (string location in new[] { "Forest glade", "Chickyard", "Pond" })
			Assert.Equal(21u, levels.CountLevel(location));
	}

	// A level that the saved progress keeps locked is not opened by the start: the menu stays.
	[Fact]
	public void TheStartOpensNoLockedLevel()
	{
		// No saved values are given, so the progress is fresh and this level is locked.
		Session.Start("Level_1_2");
		Player.Run(0.5f);
		Assert.Equal("Menu_Screen", Application.loadedLevelName);
		// An empty target scene means no level load was queued.
		Assert.Equal(string.Empty, AppManager.GetTargetLoadScene());
	}
}
