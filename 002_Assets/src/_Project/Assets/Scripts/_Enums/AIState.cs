/// <summary>
/// Serializable set of AI states, each backed by an integer value.
/// </summary>
[System.Serializable]
public enum AIState { idle, move, stand, turn, peck, dance, plume,
/// <summary>
/// Numbering restarts at 10, so run through slide are 10–20 and no member takes 7–9.
/// </summary>
run = 10, hide, fly, alert, cargo, damp, swim, sink, inside, dive, slide}
