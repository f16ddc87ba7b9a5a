// Test helper: boots the example's host on a scene with fresh saved options.
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Session
{
	static string Prefs { get { return Path.Combine(Path.GetTempPath(), "foxhunt-test-" + System.Environment.ProcessId + ".prefs"); } }

	public static void Start(string scene)
	{
		File.Delete(Prefs);
		Resume(scene);
	}

	// A new process has loaded no level yet: AppManager keeps the last loaded level in statics (the menu opens
	// on its LevelScreen after a level), so a test after one that loaded a level would start elsewhere.
	static void FreshLoadState()
	{
		const BindingFlags STATIC = BindingFlags.Static | BindingFlags.NonPublic;
		foreach (string name in new[] { "_beforeLoadLocationNum", "_beforeLoadLevelNum", "_targetLoadLocationNum", "_targetLoadLevelNum" })
			typeof(AppManager).GetField(name, STATIC).SetValue(null, 0u);
		typeof(AppManager).GetField("_beforeLoadScene", STATIC).SetValue(null, string.Empty);
		typeof(AppManager).GetField("_targetLoadScene", STATIC).SetValue(null, string.Empty);
		AppManager.isTheLastLeveLComplete = false;
		LocationScreen.locationIndex = 0;
	}

	// Starts again on a scene with the options the last run saved (the player comes back).
	public static void Resume(string scene)
	{
		FreshLoadState();
		Player.Boot(scene, Prefs);
	}

	// Lets time pass until the condition holds, for at most the given seconds; true when it held.
	public static bool RunUntil(System.Func<bool> done, float maxSeconds)
	{
		for (float t = 0; t < maxSeconds; t += 0.1f)
		{
			if (done()) return true;
			Player.Run(0.1f);
		}
		return done();
	}
}
