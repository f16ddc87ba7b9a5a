// What the player sees of the game beside the display list: the GUI state and an open alert.
using System.Text;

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
		if (EtceteraPlugin.isAlertOpen)
			sb.AppendLine("alert: " + (EtceteraPlugin.alertTitle.Length > 0 ? EtceteraPlugin.alertTitle + ": " : "")
				+ "\"" + EtceteraPlugin.alertMessage + "\" buttons: " + string.Join(" | ", EtceteraPlugin.alertButtons));
		if (EtceteraPlugin.progressMessage != null)
			sb.AppendLine("progress: \"" + EtceteraPlugin.progressMessage + "\"");
	}

	public static bool Answer(string button)
	{
		return EtceteraPlugin.ClickAlertButton(button);
	}
}
