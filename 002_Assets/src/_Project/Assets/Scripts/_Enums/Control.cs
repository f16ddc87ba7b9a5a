// The player's input mode, stored as an int in PlayerPrefs "Control/typeControl" (default 3 = Touchscreen).
[System.Serializable]
public enum Control{ None, Accelerometer, Joystick, Touchscreen, Keyboard }
