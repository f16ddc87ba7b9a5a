using UnityEngine;
using pumpkin.display;
using pumpkin.events;

[System.Serializable]
public class SettingControlScreen : WelcomeScreen {

	/// <summary>
	/// Placed at x 2048, one page to the right of SettingScreen at 1024.
	/// </summary>
	public SettingControlScreen(GUIManager2 manager) : base(manager, false) {

		INIT_POSITION = new Vector2(2048,0);

		// ставим экран с настройками на свой эскран
		_isNeedShowPlayButton = false;
		position = INIT_POSITION;
		AddScreen(position + PagePosition(Side.CENTER, Side.TOP));

		base._Init();
		LoadCall(_InitLoad);

		// для случая, если сохранение происходит на том же экране где находится сам этот класс
		app.AddSaveParamListener(OnSaveParam);

	}

	override protected void _InitLoad() {
		
		// определяем стартовый выбор контролов в зависимости от того что стоит в настройках
		Control control = app.GetControl();
		// MTP and any unlisted control value both select MTP.
		if (control == Control.ACCELEROMETER)
			_controlSelect = ControlSelect.ACCELEROMETER;
		else if (control == Control.JOYSTICK)
			_controlSelect = ControlSelect.JOYSTICK;
		else if (control == Control.MTP)
			_controlSelect = ControlSelect.MTP;
		else
			_controlSelect = ControlSelect.MTP;

		_mBase.gotoAndStop("end_menuTransform");
		// The base clip is set to the end of the menu transform before its state handler runs.
		_AnimState_MenuTransform1();

		// переключатели контролов
		_SelectChangeHead(_controlSelect);

		// кнопка назад
		MovieClip mc = CreateRootMC("WelcomeScreen.swf", "BackButton");
		MoveRootMC(mc, new Vector2(10, GetHeight()-mc.height) + PagePosition(Side.CENTER, Side.TOP));
		MButton backButton = MButton.SafeCreate(mc, "backButton", this);
		backButton.click = _Event_BackButton;

	}

	private void _Event_BackButton(MButton m, MouseEvent e) {
		// Parameters are saved before switching back to SettingScreen and creating
		// MessageChangeOption.
		SaveParam();
		gui.state = "SettingScreen";
		new MessageChangeOption();
	}

	override protected void _ShowPlayButton() {
		// отменяем проигрывание анимации
		GET(_mBase, "playButtonContainer").stopAll();
	}

	// перехватываем события переключения экранов
	override public void ChangeMenuEvent(string state) {
		// Runs on every screen change, not only changes to or from this screen.
		if (isNowMyState) {
			__Configure_SETTING_BUTTON();
		} else {
		 	// если ушли прерываем воспроизведение фразы - для вики
			StopVoice();
		}
	}

	private void OnSaveParam() {
		SaveParam();
	}
}
