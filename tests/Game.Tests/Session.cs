// Test helper: boots the example's host on a scene with fresh saved options.
using System.IO;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public static class Session
{
	public static void Start(string scene)
	{
		string prefs = Path.Combine(Path.GetTempPath(), "foxhunt-test-" + System.Environment.ProcessId + ".prefs");
		File.Delete(prefs);
		Player.Boot(scene, prefs);
	}
}
