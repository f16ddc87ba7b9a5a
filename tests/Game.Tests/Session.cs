// Test helper: boots the example's host on a scene with fresh saved options.
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Session
{
	public static void Start(string scene)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "foxhunt-test-" + System.Environment.ProcessId + ".prefs");
		File.Delete(prefs);
		// As at a fresh app start, no level was loaded before (the menu opens on MainScreen, not the last level's list).
		foreach (string field in new[] { "_beforeLoadLocationNum", "_beforeLoadLevelNum", "_targetLoadLocationNum", "_targetLoadLevelNum" })
			typeof(AppManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0u);
		foreach (string field in new[] { "_beforeLoadScene", "_targetLoadScene" })
			typeof(AppManager).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, string.Empty);
		Player.Boot(scene, prefs);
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
