// Stand-in for GameCenterAchievement (prime31 GameCenter plug-in, not available here): one achievement's progress as
// reported by Game Center.
public class GameCenterAchievement
{
	public string identifier;
	public bool completed;
	public float percentComplete;
}
