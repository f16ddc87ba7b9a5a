/// <summary>
/// Two values, MENU and GAME, serializable for the Unity inspector.
/// </summary>
[System.Serializable]
public enum TypeActGui{ MENU,GAME }
