using pumpkin.display;

// The field half of WelcomeScreen (WelcomeScreen.cs holds the methods); _mBase is PageGUI's.
// SettingControlScreen derives from WelcomeScreen and uses these too.
public partial class WelcomeScreen
{
	protected MovieClip _mBackground;
	protected MovieClip _foxy;
	protected MovieClip _paper;
	protected ControlSelect _controlSelect;
	protected float _calibrateAcc;
	protected float _sensitivityAcc;
	protected float _sensitivityJoystick;
	protected bool _fixedJoystick;
	protected bool _isShowPlayButton;
	protected MButton[] _btns;
	protected MButton _play;
	protected int _pageControls;
}
