/*
 * Init has to run first, because both post methods return silently until Social.localUser is
 * authenticated, while the reset and the leaderboard UI skip that check. Achievements load only
 * after a successful sign-in, each IAchievement becomes a GameCenterAchievement, and all of them
 * go out together in one message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

// Game Center for GamingNetwork.GAME_CENTER_2, through Unity's Social API: signs the player in, posts achievements and
// scores, and once signed in sends MessageOnAchievementsLoaded with the player's achievements.
public static class GameCenterPlugin
{
	public static void Init()
	{
		Social.localUser.Authenticate(success =>
		{
			D.Log("[GameCenterPlugin] authentication: " + success);
			if (success) Social.LoadAchievements(OnAchievementsLoaded);
		});
	}

	static void OnAchievementsLoaded(IAchievement[] loaded)
	{
		List<GameCenterAchievement> achievements = new List<GameCenterAchievement>();
		foreach (IAchievement a in loaded)
		{
			GameCenterAchievement achievement = new GameCenterAchievement();
			achievement.identifier = a.id;
			achievement.completed = a.completed;
			// percentCompleted is a double, and the cast keeps its 0 to 100 scale.
			achievement.percentComplete = (float)a.percentCompleted;
			achievements.Add(achievement);
		}
		new MessageOnAchievementsLoaded(achievements);
	}

	public static void PostAchievement(string id)
	{
		// A full 100 percent marks the achievement complete.
		PostAchievement(id, 100f);
	}

	public static void PostAchievement(string id, float percent)
	{
		// A post made before sign-in finishes is dropped, not queued.
		if (!Social.localUser.authenticated) return;
		Social.ReportProgress(id, percent, success => D.Log("[GameCenterPlugin] achievement " + id + " " + percent + "%: " + success));
	}

	public static void PostLocationScore(string leaderboardId, long score)
	{
		if (!Social.localUser.authenticated) return;
		// The score is sent as given, and only the success flag is logged.
		Social.ReportScore(score, leaderboardId, success => D.Log("[GameCenterPlugin] score " + score + " to " + leaderboardId + ": " + success));
	}

	public static void ResetAchievements()
	{
		GameCenterPlatform.ResetAllAchievements(success => D.Log("[GameCenterPlugin] achievements reset: " + success));
	}

	public static void ShowAllTimeLeaderboard()
	{
		Social.ShowLeaderboardUI();
	}
}
