// What the player sees of the game beside the display list: the GUI state, an open alert, and in a level
// the state its screen shows (score, time left, noise meter, caught prey, paused, the warmth on a frozen level)
// and where the fox and the prey are on the screen (pixels, origin bottom-left, as "tap" takes them), what each
// prey is doing (its animation), and the guide arrows drawn on it.
using System.Globalization;
using System.Text;
using UnityEngine;

public static class GameView
{
	public static string GuiState()
	{
		if (Managers.GetGUI() != null) return Managers.GetGUI().state;
		if (ManagersRunner.GetGUI() != null) return ManagersRunner.GetGUI().state;
		return "-";
	}

	public static void Describe(StringBuilder sb)
	{
		if (EtceteraAndroid.isAlertOpen)
			sb.AppendLine("alert: " + (EtceteraAndroid.alertTitle.Length > 0 ? EtceteraAndroid.alertTitle + ": " : "")
				+ "\"" + EtceteraAndroid.alertMessage + "\" buttons: " + string.Join(" | ", EtceteraAndroid.alertButtons));
		if (EtceteraAndroid.progressMessage != null)
			sb.AppendLine("progress: \"" + EtceteraAndroid.progressMessage + "\"");
		LevelManager level = Managers.GetLevel();
		AppManager app = Managers.GetApp();
		if (level == null || app == null || Application.isLoadingLevel) return;
		string mode = app.isPlay ? "playing" : app.isExplore ? "explore (paused, drag to look around)" : "paused";
		sb.AppendLine(string.Format(CultureInfo.InvariantCulture,
			"level: {0}  score {1}  time left {2:0.#} s  noise {3:0.00}  caught {4}/{5}  {6}  control {7}",
			Application.loadedLevelName, level.score, level.GetCurrentTime(), level.noise,
			level.GetCatchChickens(), level.GetTotalChickens(), mode, app.GetControl())
			+ (level.isFrozen ? string.Format(CultureInfo.InvariantCulture, "  warmth {0:0.00}", level.frozen) : ""));
		Camera cam = Camera.main;
		if (cam == null) return;
		var where = new StringBuilder();
		var seen = new System.Collections.Generic.List<GameObject>();
		foreach (string tag in new[] { "Fox", "Prey", "Immortal" }) seen.AddRange(GameObject.FindGameObjectsWithTag(tag));
		foreach (Object gate in Object.FindObjectsOfType(typeof(TriggerZone))) seen.Add(((TriggerZone)gate).gameObject);
		foreach (GameObject go in seen)
		{
			Vector3 p = cam.WorldToScreenPoint(go.transform.position);
			where.Append(string.Format(CultureInfo.InvariantCulture, "  {0} ({1:0}, {2:0})", go.name, p.x, p.y));
			AnimalAI animal = go.GetComponent<AnimalAI>();
			if (animal != null) where.Append(" ").Append(animal.GetState());
		}
		float line = cam.WorldToScreenPoint(new Vector3(0f, level.checkpointHeight, level.zPosition)).y;
		sb.AppendLine("on screen:" + where + string.Format(CultureInfo.InvariantCulture, "  checkpoint line at y {0:0}", line));
		string arrows = Arrows();
		if (arrows.Length > 0) sb.AppendLine("arrows:" + arrows);
	}

	// The guide arrows drawn in GameScreen's arrowContainer (a level's tutorial script puts them there): each
	// from its first dot to its head, in screen pixels (the clips are placed in page points, scaled by the GUI).
	static string Arrows()
	{
		var sb = new StringBuilder();
		var container = Player.Find("GameScreen/arrowContainer") as pumpkin.display.DisplayObjectContainer;
		for (int i = 0; container != null && i < container.numChildren; i++)
		{
			var arrow = container.getChildAt(i) as pumpkin.display.DisplayObjectContainer;
			if (arrow == null || !arrow.visible || arrow.numChildren == 0) continue;
			pumpkin.display.DisplayObject from = arrow.getChildAt(0), head = from;	// (getChildByName would make one)
			for (int j = 0; j < arrow.numChildren; j++)
				if (arrow.getChildAt(j).name == "PointArrow") head = arrow.getChildAt(j);
			float s = BaseGUIManager.scale;
			sb.Append(string.Format(CultureInfo.InvariantCulture, "  from ({0:0}, {1:0}) to ({2:0}, {3:0})",
				from.x * s, Screen.height - from.y * s, head.x * s, Screen.height - head.y * s));
		}
		return sb.ToString();
	}

	public static bool Answer(string button)
	{
		return EtceteraAndroid.ClickAlertButton(button);
	}
}
