using System;

// The field half of LoadingScreen (LoadingScreen.cs holds the methods); _mBase is PageGUI's.
public partial class LoadingScreen
{
    private int _border;
    private bool _isMenuShowFirst;
    private bool _hiding;
    private float _timeForHide;
    private float _timer;
}
