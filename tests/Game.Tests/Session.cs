// Test helper: boots the example's host on a scene with fresh saved options.
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Session
{
	/// <summary>
	/// The file is named per process, so separate test processes never share saved options.
	/// </summary>
	static string Prefs { get { return Path.Combine(Path.GetTempPath(), "foxhunt-test-" + System.Environment.ProcessId + ".prefs"); } }

	// Starts on a scene with fresh saved options, or with the saved values given ("key<TAB>int<TAB>value" lines,
	// as PlayerPrefs keeps them).
	public static void Start(string scene, params string[] saved)
	{
		// With no values given, an empty file is written, so the options start fresh.
		File.WriteAllLines(Prefs, saved);
		Resume(scene);
	}

	public static string Saved(string key, int value) { return key + "\tint\t" + value; }

	// The progress a player saves by winning levels from..to of a location with three stars each: those levels
	// are complete and open, and so is the next (from 1, the location's first level is open).
	public static string[] Won(string location, int from, int to)
	{
		string level = "Locations/" + location + "/Level_";
		// For example, Won("Pond", 1, 2) gives three lines each for levels 1 and 2, plus
		// Level_3/isLock, which makes 7 lines. When to is from - 1, only the unlock line for from
		// is returned. A smaller to makes Enumerable.Range throw.
		return Enumerable.Range(from, to - from + 1).SelectMany(n => new[] {
			Saved(level + n + "/isLock", 0), Saved(level + n + "/isComplete", 1), Saved(level + n + "/star", 3) })
			.Concat(new[] { Saved(level + (to + 1) + "/isLock", 0) }).ToArray();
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
		// Must run before Boot, which reads these statics.
		FreshLoadState();
		Player.Boot(scene, Prefs);
	}

	// Lets time pass until the condition holds, for at most the given seconds; true when it held.
	public static bool RunUntil(System.Func<bool> done, float maxSeconds)
	{
		// The condition is checked before each 0.1 s step, and once more after the last step, so a
		// condition met during the final step still counts.
		for (float t = 0; t < maxSeconds; t += 0.1f)
		{
			if (done()) return true;
			Player.Run(0.1f);
		}
		return done();
	}
}
