/*
 * A settings page at x=1024 with music, sfx and voice toggles, a language cycler, a link to the
 * controls page and a hidden restore-purchases button. A null manager switches the page to an
 * alternate mode that uses `ManagersRunner` and `guiAlt` instead of `Managers` and `gui`.
 * Construction builds the root clip and the back button, then defers `InitLoad` through
 * `LoadCall`. `InitLoad` binds each checkbox to the sound manager's mute state, finds the active
 * language index and attaches localized texts. While it is shown during a game, `Extern_Update`
 * keeps the game paused.
 */
using System;

using pumpkin.events;
using pumpkin.display;

[Serializable]
public class SettingScreen : PageGUI
{
	SoundManager2 _soundManager;
	int _language_chain_counter;

	public SettingScreen(GUIManager2 manager) : base(manager)
	{
		// This flag picks the sound-manager source, how the language is applied, whether the
		// controls button shows, where back leads and whether pausing runs.
		if (manager == null)
			_isAltManager = true;
		INIT_POSITION = new UnityEngine.Vector2(1024, 0);
		_Init ();
	}
	
	
	void _Init()
	{
		if (!_isAltManager)
			_soundManager = Managers.GetSound();
		else
			_soundManager = ManagersRunner.GetSound();
		UnityEngine.Vector2 pos = new UnityEngine.Vector2(0, 0);
		_mBase = CreateRootMC("SettingScreen.swf", "SettingScreen", pos);
		_mBase.stopAll();

		position = INIT_POSITION;
		AddScreen(position + PagePosition(Side.CENTER, Side.TOP));
		MovieClip mc;
		mc = CreateRootMC("SettingScreen.swf", "BackButton");
		MoveRootMC(mc, new UnityEngine.Vector2(10, GetHeight() - mc.height) + PagePosition(Side.CENTER, Side.TOP));
		MButton b = MButton.SafeCreate(mc, "backButton", this, false);
		b.click = _Event_BackButton;

		LoadCall(InitLoad);
	}

	void InitLoad()
	{
		MCheckBox _check = null;
		MButton _button = null;
		_check = MCheckBox.SafeCreate(GET(_mBase, "musicButton"), "musicButton", this, false);
		_check.check = _Event_MusicButton;
		// Checked means the sound plays, so each checkbox is the negation of its mute flag.
		_check.isCheck = !_soundManager.mute.music;
		_check = MCheckBox.SafeCreate(GET(_mBase, "sfxButton"), "sfxButton", this, false);
		_check.check = _Event_SfxButton;
		_check.isCheck = !_soundManager.mute.sfx;
		_check = MCheckBox.SafeCreate(GET(_mBase, "voiceButton"), "voiceButton", this, false);
		_check.check = _Event_VoiceButton;
		_check.isCheck = !_soundManager.mute.voice;
		_button = MButton.SafeCreate(GET(_mBase, "restoreButton"), "restoreButton", this, false);
		_button.click = _Event_RestoreButton;
		// The button is wired but hidden, along with its label below.
		_button.mc.visible = false;
		_button = MButton.SafeCreate(GET(_mBase, "controlsButton"), "controlsButton", this, false);
		_button.click = _Event_ControlButton;
		// The controls page is offered only in standard-manager mode.
		_button.mc.visible = !_isAltManager;
		_button = MButton.SafeCreate(GET(_mBase, "languageButton"), "languageButton", this, false);
		_button.click = _Event_LanguageButton;
		// Stops at the first active language. That index is also where cycling in
		// `_Event_LanguageButton` starts.
		for (_language_chain_counter = 0; _language_chain_counter < Labels.languages.Length; _language_chain_counter++)
			if (Localization.IsActiveLanguage(Labels.languages[_language_chain_counter]))
				break;
		_SetFlag(_language_chain_counter);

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

	void _Event_MusicButton(MCheckBox m, MouseEvent e)
	{
		// An unchecked box mutes, so mute is `!isCheck`.
		_soundManager.SetMute(SoundType.Music, !m.isCheck);
	}
	
	void _Event_SfxButton(MCheckBox m, MouseEvent e)
	{
		_soundManager.SetMute(SoundType.Sfx, !m.isCheck);
	}
	
	void _Event_VoiceButton(MCheckBox m, MouseEvent e)
	{
		_soundManager.SetMute(SoundType.Voice, !m.isCheck);
	}

	void _Event_RestoreButton(MButton m, MouseEvent e)
	{
		new MessageOnRestoreIAP();
	}

	void _Event_ControlButton(MButton m, MouseEvent e)
	{
		gui.state = "SettingControlScreen";
	}

	void _Event_LanguageButton(MButton m, MouseEvent e)
	{
		// Wraps around. With 3 languages, index 2 becomes (2+1)%3 = 0.
		_language_chain_counter = (_language_chain_counter + 1) % Labels.languages.Length;
		// Alternate mode sets only the app language, while standard mode also updates the GUI
		// language.
		if (_isAltManager)
			ManagersRunner.GetApp().SetLanguage(Labels.languages[_language_chain_counter]);
		else
		{
			app.SetLanguage(Labels.languages[_language_chain_counter]);
			gui.SetLanguage(Labels.languages[_language_chain_counter]);
		}
		_SetFlag(_language_chain_counter);
		_RefreshVoice();
	}

	void _SetFlag(int index)
	{
		SetLanguageMC(GET(GetElement("languageButton").mc, "language"), Labels.languages[index]);
		// The voice button shows the flag named by the localized "flagIco" value, so it follows
		// the newly selected language.
		SetLanguageMC(GET(_mBase, "voiceButton/language"), Localization.Get("flagIco"));
	}

	void _RefreshVoice()
	{
		// Voice stays on only when the "flagIco" language is active. Otherwise it is muted and its
		// checkbox cleared, overriding the user's earlier choice.
		bool isActive = Localization.IsActiveLanguage(Localization.Get("flagIco"));
		_soundManager.SetMute(SoundType.Voice, !isActive);
		(GetElement("voiceButton") as MCheckBox).isCheck = isActive;
	}

	public override void Extern_Update()
	{
		base.Extern_Update();
		// Runs every update, so the game is paused again if it resumes while this page is shown in
		// game mode.
		if (!_isAltManager && gui.typeGuiInit == TypeActGui.GAME && gui.state != "GameScreen" && !Managers.GetApp().isPause)
			Managers.GetApp().PauseGame();
	}

	void _Event_BackButton(MButton m, MouseEvent e)
	{
		if (_isAltManager)
			guiAlt.state = "GameScreenRunner";
		else
		{
			// Returns to the screen that opened settings. A `typeGuiInit` other than MENU or GAME
			// leaves the state unchanged.
			TypeActGui preState = gui.typeGuiInit;
			if (preState == TypeActGui.MENU)
				gui.state = "MainScreen";
			else if (preState == TypeActGui.GAME)
				gui.state = "GameScreen";
		}
	}
}
