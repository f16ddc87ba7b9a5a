// The control mode picked on the welcome and control setting screens.
[System.Serializable]
public enum ControlSelect{ NONE, ACCELEROMETER, JOYSTICK, MTP }
