/*
 * A control-selection page built on the welcome-screen menu machinery, placed at x=2048. The
 * constructor positions and adds the page, runs the base setup, defers `_InitLoad` through
 * `LoadCall` and subscribes `OnSaveParam` to app save requests. `_InitLoad` turns the app's
 * current control into a highlighted choice and adds a back button. Going back saves the choice,
 * switches to "SettingScreen" and posts a `MessageChangeOption`.
 */
using System;

using pumpkin.events;
using pumpkin.display;

[Serializable]
public class SettingControlScreen : WelcomeScreen
{
	public SettingControlScreen(GUIManager2 manager) : base(manager, false)
	{
		INIT_POSITION = new UnityEngine.Vector2(2048, 0);
		_isNeedShowPlayButton = false;
		position = INIT_POSITION;

		AddScreen(position + PagePosition(Side.CENTER, Side.TOP));
		base._Init();
		LoadCall(_InitLoad);
		
		app.AddSaveParamListener(OnSaveParam);
	}
	
	protected override void _InitLoad()
	{
		Control control = app.GetControl();
		// Touchscreen and any control not listed here both map to MTP, so a selection always
		// exists.
		if (control == Control.Accelerometer)
			_controlSelect = ControlSelect.ACCELEROMETER;
		else if (control == Control.Joystick)
			_controlSelect = ControlSelect.JOYSTICK;
		else if (control == Control.Touchscreen)
			_controlSelect = ControlSelect.MTP;
		else
			_controlSelect = ControlSelect.MTP;
		
		// Jumps to the final menu-transform frame so the page opens already transformed and does
		// not replay the animation.
		_mBase.gotoAndStop("end_menuTransform");
		_AnimState_MenuTransform1(null);
		_SelectChangeHead(_controlSelect, 0);
		
		MovieClip mc;
		mc = CreateRootMC("WelcomeScreen.swf", "BackButton");
		MoveRootMC(mc, new UnityEngine.Vector2(10, GetHeight() - mc.height) + PagePosition(Side.CENTER, Side.TOP));
		MButton m = MButton.SafeCreate(mc, "backButton", this, false);
		m.click = _Event_BackButton;
	}
	
	void _Event_BackButton(MButton m, MouseEvent e)
	{
		// Saving has to happen before the state change so the chosen control is stored when
		// leaving.
		SaveParam();
		gui.state = "SettingScreen";
		new MessageChangeOption();
	}

	protected override void _ShowPlayButton()
	{
		// Stops the play-button container instead of showing it, which matches
		// `_isNeedShowPlayButton` being false.
		GET(_mBase, "playButtonContainer").stopAll();
	}

	public override void ChangeMenuEvent(string state)
	{
		if (isNowMyState)
			__Configure_SETTING_BUTTON();
		else
			StopVoice();
	}

	void OnSaveParam()
	{
		SaveParam();
	}
}
