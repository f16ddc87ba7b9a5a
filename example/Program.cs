// The start: plays Unity's part (the host) for the game and the endless runner, on a console.
// It registers the scenes and prefabs (Scenes.cs), loads the first scene, runs frames in real time
// and reads the player's typed commands from standard input (see Player.Help).
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Threading;

public static class Program
{
	public static int Main(string[] args)
	{
		bool runner = args.Length > 0 && args[0] == "runner";
		string scene = runner ? Scenes.RUNNER : args.Length > 0 ? args[0] : "start";	// or a level, e.g. Level_1_1
		if (!Player.Boot(scene, Player.DefaultPrefsFile()))
		{
			System.Console.WriteLine(scene + " is locked: levels open by play or by the paid unlock.");
			scene = "Menu_Screen";
		}
		System.Console.WriteLine("Started " + (runner ? "the endless runner" : "the game in " + scene) + ". Type 'help' for the commands.");

		var lines = new BlockingCollection<string>();
		var reader = new Thread(() => {
			string line;
			while ((line = System.Console.In.ReadLine()) != null) lines.Add(line);
			lines.CompleteAdding();
		});
		reader.IsBackground = true;
		reader.Start();

		var clock = Stopwatch.StartNew();
		double last = 0;
		while (!UnityEngine.Host.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			float dt = (float)System.Math.Min(now - last, 0.1);
			last = now;
			UnityEngine.Host.Step(dt);
			if (Player.Busy(dt)) { Thread.Sleep(15); continue; }
			string cmd;
			if (lines.TryTake(out cmd, 15))
			{
				if (!Player.Do(cmd, System.Console.Out)) break;
			}
			else if (lines.IsCompleted && !Player.Holding)
			{
				break;
			}
		}
		System.Console.WriteLine("Bye.");
		return 0;
	}
}
