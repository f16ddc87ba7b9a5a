/*
 * Wraps Unity's Social API for Game Center: Start authenticates the local user and enables
 * achievement banners, while static methods report scores and achievement progress, reset
 * achievements or show the achievements UI. Each static call does nothing unless the user is
 * already authenticated, so calls made before authentication completes are dropped; outcomes are
 * only logged.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityEngine.SocialPlatforms.GameCenter;

[Serializable]
[AddComponentMenu("ZenmeNix/Managers/Game Center Manager")]
public class GCManager : MonoBehaviour
{
	/// <summary>
	/// Prefixes shared by every result log so success and failure lines can be told apart.
	/// </summary>
	[NonSerialized]
	private static string successStr = "GC success: ";
	[NonSerialized]
	private static string failStr = "GC failed: ";

	public GCManager()
	{
	}

	public virtual void Start()
	{
		// Authentication is asynchronous; ProcessAuthentication only logs the outcome, and each
		// static method checks localUser.authenticated itself.
		Social.localUser.Authenticate(this.ProcessAuthentication);
		GameCenterPlatform.ShowDefaultAchievementCompletionBanner(true);
	}

	private void ProcessAuthentication(bool success)
	{
		D.Log(RuntimeServices.op_Addition("*** ProcessAuthentication: success = ", success));
	}

	public static void ReportScore(string leaderboardId, long score)
	{
		if (Social.localUser.authenticated)
			Social.ReportScore(score, leaderboardId, success =>
			{
				// For ReportScore("hs", 1200) this builds "leaderboard hs/1200".
				string text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("leaderboard ", leaderboardId), "/"), score);
				D.Log(!success ? RuntimeServices.op_Addition(GCManager.failStr, text) : RuntimeServices.op_Addition(GCManager.successStr, text));
			});
	}

	public static  void ReportProgress( string id, double progress)
	{
		if (Social.localUser.authenticated)
			Social.ReportProgress(id, progress, success =>
			{
				// No separator follows "achievement", so id "a1" with progress 100 logs
				// "achievementa1/100".
				string text = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("achievement", id), "/"), progress);
				D.Log(!success ? RuntimeServices.op_Addition(GCManager.failStr, text) : RuntimeServices.op_Addition(GCManager.successStr, text));
			});
	}

	public static void ResetAllAchievements()
	{
		if (Social.localUser.authenticated)
			GameCenterPlatform.ResetAllAchievements( ResetAchievementsHandler);
	}

	internal static  void ResetAchievementsHandler( bool success)
	{
		D.Log( !success ? RuntimeServices.op_Addition(GCManager.failStr, "Achievements reset failed") : RuntimeServices.op_Addition(GCManager.successStr, "Achievements dropped"));
	}

	public static void ShowAchievementsUI()
	{
		if (Social.localUser.authenticated)
			Social.ShowAchievementsUI();
	}
}
