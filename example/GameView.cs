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
	}

	public static bool Answer(string button)
	{
		return false;
	}
}
