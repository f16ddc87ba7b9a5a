using UnityEngine;
using pumpkin.display;

// The field half of CreditsScreen (CreditsScreen.cs holds the methods); INIT_POSITION and _mBase
// are PageGUI's.
public partial class CreditsScreen {
    private int SEG_MAX;
    private float _timeForStartMove;
    private int _fingerId;
    private Vector2 _velocity;
    private Vector2 _impulseFactor;
    private Vector2 _friction;
    private Vector2 _speedModificator;
    private MovieClip[] _seg;
    private float[] _segH;
    private float _heightAll;
    private int _velocitySamples;
    private bool _isUseSpeedModificator;
    private MovieClip _mBackground;
}
