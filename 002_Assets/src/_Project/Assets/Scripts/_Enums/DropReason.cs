/// <summary>
/// Serializable three-value enum; OTHER comes first, so it is the default zero value.
/// </summary>
[System.Serializable]
public enum DropReason { OTHER, FleeToCheckpoint, OutOfBounds }
