// Which game network reports scores and achievements: GAME_CENTER through Unity's Social API (GCManager),
// GAME_CENTER_2 through GameCenterPlugin.
[System.Serializable]
public enum GamingNetwork{ GAME_CENTER, GAME_CENTER_2, SOCIAL_POINT }
