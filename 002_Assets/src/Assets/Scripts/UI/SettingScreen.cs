/*
 * Builds the settings page from the "SettingScreen" clip in SettingScreen.swf, placed at the page
 * offset INIT_POSITION. The constructor creates the base clip and the back button, then hands the
 * rest of the setup to InitLoad through LoadCall. InitLoad wires the sound checkboxes to the sound
 * manager's mute flags and sets the language button's starting index. Each language press moves to
 * the next entry of Labels.languages and updates the app, the GUI, the flags and voice muting.
 * Back returns to the menu or the game depending on gui.typeGuiInit, and while opened from the
 * game Extern_Update keeps the game paused.
 */
using UnityEngine;
using pumpkin.display;
using pumpkin.events;

[System.Serializable]
public class SettingScreen : PageGUI {

	public SettingScreen(GUIManager2 manager) : base(manager) {
		INIT_POSITION = new Vector2(1024,0);
		_Init();
	}

	private void _Init() {
		Vector2 position = new Vector2(0,0);
		_mBase = CreateRootMC("SettingScreen.swf", "SettingScreen", position);
		_mBase.stopAll();

		this.position = INIT_POSITION;
		AddScreen(this.position + PagePosition(Side.CENTER, Side.TOP));

		// создаем кнопку Назад
		pumpkin.display.MovieClip backMC = CreateRootMC("SettingScreen.swf", "BackButton");
		MoveRootMC(backMC, new Vector2(10, GetHeight()-backMC.height) + PagePosition(Side.CENTER, Side.TOP));
		MButton backButton = MButton.SafeCreate(backMC, "backButton", this);
		backButton.click = _Event_BackButton;

		// InitLoad runs through LoadCall rather than directly; the language index it computes is
		// the value _Event_LanguageButton later advances.
		LoadCall(InitLoad);
	}

	private void InitLoad() {
		MCheckBox check = null;
		MButton button = null;

		// музыка
		check = MCheckBox.SafeCreate(GET(_mBase, "musicButton"), "musicButton", this);
		check.check = _Event_MusicButton;
		// A checked box means the category plays, so isCheck is the inverse of the mute flag; the
		// handlers below invert it back when calling SetMute.
		check.isCheck = !Managers.GetSound().mute.music;

		// фх
		check = MCheckBox.SafeCreate(GET(_mBase, "sfxButton"), "sfxButton", this);
		check.check = _Event_SfxButton;
		check.isCheck = !Managers.GetSound().mute.sfx;

		// голос
		check = MCheckBox.SafeCreate(GET(_mBase, "voiceButton"), "voiceButton", this);
		check.check = _Event_VoiceButton;
		check.isCheck = !Managers.GetSound().mute.voice;

		// restore game
		button = MButton.SafeCreate(GET(_mBase, "restoreButton"), "restoreButton", this);
		button.click = _Event_RestoreButton;
		button.mc.visible = false;

		// controls
		button = MButton.SafeCreate(GET(_mBase, "controlsButton"), "controlsButton", this);
		button.click = _Event_ControlButton;

		// language
		button = MButton.SafeCreate(GET(_mBase, "languageButton"), "languageButton", this);
		button.click = _Event_LanguageButton;

		// Leaves _language_chain_counter at the index of the first entry in Labels.languages that
		// Localization reports as active.
		for (_language_chain_counter = 0; _language_chain_counter < Labels.languages.Length;  _language_chain_counter++) {
			if (Localization.IsActiveLanguage(Labels.languages[_language_chain_counter]))
				break;
		}

		// локализованный флаг языка
		_SetFlag(_language_chain_counter);

		// локализованный текст
		AddTextLink(_mBase, "musicButton/label1/innerText", "musicOff", "f0s28e0");
		AddTextLink(_mBase, "musicButton/label2/innerText", "musicOn", "f0s28e0");
		AddTextLink(_mBase, "sfxButton/label1/innerText", "sfxOff", "f0s28e0");
		AddTextLink(_mBase, "sfxButton/label2/innerText", "sfxOn", "f0s28e0");
		AddTextLink(_mBase, "voiceButton/label1/innerText", "voiceOff", "f0s28e0");
		AddTextLink(_mBase, "voiceButton/label2/innerText", "voiceOn", "f0s28e0");
		AddTextLink(_mBase, "languageButton/innerText", "language", "f0s32e0");
		AddTextLink(_mBase, "controlsButton/innerText", "controls", "f0s32e0");
		AddTextLink(_mBase, "restorePurchasesText", "restorePurchases", "f0s24e0");
		GETT(_mBase, "restorePurchasesText").visible = false;
		AddTextLink(_mBase, "settings/innerText", "settings", "f0s45e0");

	}

	private void _Event_MusicButton(MCheckBox m, MouseEvent e) {
		Managers.GetSound().SetMute(SoundType.MUSIC, !m.isCheck);
	}

	private void _Event_SfxButton(MCheckBox m, MouseEvent e) {
		Managers.GetSound().SetMute(SoundType.SFX, !m.isCheck);
	}

	private void _Event_VoiceButton(MCheckBox m, MouseEvent e) {
		Managers.GetSound().SetMute(SoundType.VOICE, !m.isCheck);
	}

	private void _Event_RestoreButton(MButton m, MouseEvent e) {
		new MessageOnRestoreIAP();
	}
	
	private void _Event_ControlButton(MButton m, MouseEvent e) {
		gui.state = "SettingControlScreen";
	}
	
	private void _Event_LanguageButton(MButton m, MouseEvent e) {
		// Steps to the next language and wraps around; with three languages, index 2 becomes (2 +
		// 1) % 3 = 0.
		_language_chain_counter = (_language_chain_counter + 1) % Labels.languages.Length;
		app.SetLanguage(Labels.languages[_language_chain_counter]);
		gui.SetLanguage(Labels.languages[_language_chain_counter]);
		_SetFlag(_language_chain_counter);
		// Voice is re-evaluated after the switch, because the new language may or may not match an
		// active voice language; this also updates the voice checkbox.
		_RefreshVoice();
	}
	
	private void _SetFlag(int index) {
		SetLanguageMC(GET(GetElement("languageButton").mc, "language"), Labels.languages[index]);
		// The voice button's flag comes from the localized "flagIco" value, not from the selected
		// language label.
		SetLanguageMC(GET(_mBase, "voiceButton/language"), Localization.Get("flagIco"));
	}
	
	private void _RefreshVoice() {
		// Voice is enabled only when the language named by "flagIco" is active; the mute flag and
		// checkbox are then set to agree.
		bool isVoice = Localization.IsActiveLanguage(Localization.Get("flagIco"));
		Managers.GetSound().SetMute(SoundType.VOICE, !isVoice);
		(GetElement("voiceButton") as MCheckBox).isCheck = isVoice;
	}

	public override void Extern_Update() {
		base.Extern_Update();

		// Runs every frame, and the isPause check keeps PauseGame from being called again once the
		// game is already paused.
		if (gui.typeGuiInit == TypeActGui.GAME && gui.state != "GameScreen" && !Managers.GetApp().isPause)
			Managers.GetApp().PauseGame();
	}

	private void _Event_BackButton(MButton m, MouseEvent e) {
		// Only MENU and GAME have a target screen; any other typeGuiInit value leaves gui.state
		// unchanged.
		switch (gui.typeGuiInit) {
			case TypeActGui.MENU:
				gui.state = "MainScreen";
				break;
			case TypeActGui.GAME:
				gui.state = "GameScreen";
				break;
			default:
				break;
		}
	}
}
