/*
 * Runs a first-run welcome page: an intro animation with the foxy clip, then a choice between
 * accelerometer, touch and joystick controls, with tips and settings pages for the choice, and a
 * Play button that stores the settings and loads level 1. The constructor places the page and,
 * unless the first level is complete, builds the clips and text links. When the page becomes
 * current, ChangeMenuEvent schedules _InitLoad, which starts a chain of animation-end callbacks:
 * welcome, foxy present, voice line, menu transform, control buttons, paper tips and play button.
 * Settings are copied from app in _Init into fields that the widgets edit, and only SaveParam
 * writes them back.
 */
using System;
using System.Collections;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;
using pumpkin.tweener;
using UnityEngine;

[Serializable]
public partial class WelcomeScreen : PageGUI
{
	/// <summary>
	/// Starting offset for the page; the constructor copies it into position before adding the
	/// screen.
	/// </summary>
	public Vector2 INIT_POSITION = new Vector2(0, -1024);
	/// <summary>
	/// When false, _ShowPlayButton and _HidePlayButton do nothing, so the play button never
	/// appears.
	/// </summary>
	public bool _isNeedShowPlayButton = true;
	/// <summary>
	/// One-shot flag: _Start_MenuTransform shifts the hack_0 clip only on its first run, then
	/// clears this so later runs don't move it again.
	/// </summary>
	public bool _foxy_hack_0 = true; // hack

	public WelcomeScreen(GUIManager2 manager) : this(manager, true)
	{
	}

	/// <summary>
	/// With init false only the base constructor runs; no position, screen or clips are set up
	/// here.
	/// </summary>
	public WelcomeScreen(GUIManager2 manager, bool init) : base(manager)
	{
		if (init)
		{
			position = INIT_POSITION;
			AddScreen(position + PagePosition(Side.LEFT, Side.TOP));
			// Clips are built only while the first level isn't complete; later methods such as
			// _InitLoad and _TextLink read _mBase, which is set only by _Init.
			if (!gui.isCompleteFirstLevel) _Init();
		}
	}

	/// <summary>
	/// Creates the clips and stops the main clip so it doesn't play before the page is current. It
	/// copies the current control settings from app into fields that the settings widgets edit.
	/// </summary>
	protected virtual void _Init()
	{
		Vector2 origin = new Vector2(0, 0);
		// The shared background is only created when the GUI was started in MENU mode.
		if (gui.typeGuiInit == TypeActGui.MENU)
			_mBackground = CreateRootMC("Shared1.swf", "Background", origin - PagePosition(Side.LEFT, Side.BOTTOM));
		_mBase = CreateRootMC("WelcomeScreen.swf", "Main", origin);
		_mBase.stopAll();
		_controlSelect = ControlSelect.NONE;
		_calibrateAcc = app.GetBaseGameAngle().y;
		_sensitivityAcc = app.GetBaseAccSensitivity01();
		_sensitivityJoystick = app.GetBaseJoySensitivity01();
		_fixedJoystick = app.GetFixedJoy();
		// The subtitle text is aligned to the top edge, then moved 20 units down.
		SideTo(GETT(_mBase, "subtitle/subText"), Side.TOP);
		GETT(_mBase, "subtitle/subText").y += 20;
		_TextLink();
	}

	/// <summary>
	/// On entering this state, music drops to half relative volume and _InitLoad is queued. On
	/// leaving, volume returns to full, pending late calls such as the scheduled menu transform are
	/// cancelled, and the label colours are reset.
	/// </summary>
	public override void ChangeMenuEvent(string state)
	{
		if (isNowMyState)
		{
			LoadCall(_InitLoad);
			Managers.GetSound().SetRelativeVolume(SoundType.Music, 0.5f);
			__Configure_SETTING_BUTTON();
		}
		else if (isBefoMyState)
		{
			Managers.GetSound().SetRelativeVolume(SoundType.Music, 1f);
			BreakLateCall();
			_BreakHead();
		}
	}

	/// <summary>
	/// Plays the main clip from its start to "foxy"; the end callback continues the intro chain.
	/// foxy is hidden only when voice is muted and subtitles are off, which never holds here
	/// because isShowSubtitle returns true unless overridden.
	/// </summary>
	protected virtual void _InitLoad()
	{
		PlayFromTo(_mBase, "_START", "foxy", true, _AnimState_WelcomeEnd);
		// foxy
		SideTo(GET(_mBase, "foxyContainer/foxyAnim"), Side.BOTTOM);
		_foxy = GET(_mBase, "foxyContainer/foxyAnim/foxy");
		_foxy.visible = !Managers.GetSound().mute.voice || isShowSubtitle;
	}

	/// <summary>
	/// Binds each text field to a localisation key; the trailing code string is passed to
	/// AddTextLink unchanged. Several pages reuse the "howToPlay" key.
	/// </summary>
	private void _TextLink()
	{
		AddTextLink(_mBase, "header/innerText", "selectControls", "f0s60e4");
		AddTextLink(_mBase, "buttonLabel1/label/innerText", "accelerometer", "f0s32e0");
		AddTextLink(_mBase, "buttonLabel2/label/innerText", "touchControls", "f0s32e0");
		AddTextLink(_mBase, "buttonLabel3/label/innerText", "joystick", "f0s32e0");
		AddTextLink(_mBase, "playButtonContainer/playButtonContainer2/playButtonAnimator/playButton/label1/innerText", "play", "f0s45e0");
		// contentContainer
		AddTextLink(_mBase, "contentContainer/content/innerText0_0", "howToPlay", "f0s36e0");
		AddTextLink(_mBase, "contentContainer/content/innerText0_1", "tiltYourDevice", "f1s22e0");
		AddTextLink(_mBase, "contentContainer/content/innerText1_0", "accSettings", "f0s36e0");
		AddTextLink(_mBase, "contentContainer/content/innerText1_1", "calibrateUpperCase", "f0s24e0");
		AddTextLink(_mBase, "contentContainer/content/innerText1_2", "accSensitivity", "f0s24e0");
		AddTextLink(_mBase, "contentContainer/content/innerText1_3", "holdYourDevice", "f1s21e0");
		AddTextLink(_mBase, "contentContainer/content/innerText1_4", "accHighSensMeans", "f1s21e0");
		AddTextLink(_mBase, "contentContainer/content/sensitivityScroll0/innerText0", "low", "f0s20e0");
		AddTextLink(_mBase, "contentContainer/content/sensitivityScroll0/innerText1", "normal", "f0s20e0");
		AddTextLink(_mBase, "contentContainer/content/sensitivityScroll0/innerText2", "high", "f0s20e0");
		AddTextLink(_mBase, "contentContainer/content1/innerText2_0", "howToPlay", "f0s36e0");
		AddTextLink(_mBase, "contentContainer/content1/innerText2_1", "tapScreenToFly", "f1s22e0");
		AddTextLink(_mBase, "contentContainer/content2/innerText2_0", "howToPlay", "f0s36e0");
		AddTextLink(_mBase, "contentContainer/content2/innerText2_1", "tapItemToSend", "f1s22e0");
		AddTextLink(_mBase, "contentContainer/content3/innerText2_0", "howToPlay", "f0s36e0");
		AddTextLink(_mBase, "contentContainer/content3/innerText2_1", "touchAndSwipe", "f1s22e0");
		AddTextLink(_mBase, "contentContainer/content/innerText3_0", "howToPlay", "f0s36e0");
		AddTextLink(_mBase, "contentContainer/content/innerText3_1", "useVirtualJoystick", "f1s22e0");
		AddTextLink(_mBase, "contentContainer/content/innerText4_0", "joystickSettings", "f0s36e0");
		AddTextLink(_mBase, "contentContainer/content/innerText4_1", "joystickPosition", "f0s24e0");
		AddTextLink(_mBase, "contentContainer/content/innerText4_2", "joystickSensitivity", "f0s24e0");
		AddTextLink(_mBase, "contentContainer/content/innerText4_3", "useFixedJoystick", "f0s24e0");
		AddTextLink(_mBase, "contentContainer/content/innerText4_4", "setCheckbox", "f1s21e0");
		AddTextLink(_mBase, "contentContainer/content/innerText4_5", "joystickHighSensMeans", "f1s21e0");
		AddTextLink(_mBase, "contentContainer/content/sensitivityScroll1/innerText0", "low", "f0s20e0");
		AddTextLink(_mBase, "contentContainer/content/sensitivityScroll1/innerText1", "normal", "f0s20e0");
		AddTextLink(_mBase, "contentContainer/content/sensitivityScroll1/innerText2", "high", "f0s20e0");
	}

	/// <summary>
	/// If voice is audible or subtitles are shown, foxy plays its "present" animation first.
	/// Otherwise the next step runs at once with a null clip, which that handler never reads.
	/// </summary>
	private void _AnimState_WelcomeEnd(MovieClip arg)
	{
		if (!Managers.GetSound().mute.voice || isShowSubtitle)
			PlayFromTo(_foxy, "_START", "present", _AnimState_FoxyPresentEnd);
		else
			_AnimState_FoxyPresentEnd(null);
	}

	private void _AnimState_FoxyPresentEnd(MovieClip arg)
	{
		// The hasEventListener check keeps the click handler from being added twice.
		if (!_foxy.hasEventListener(MouseEvent.CLICK)) _foxy.addEventListener(MouseEvent.CLICK, _Event_FoxyClick);
		if (isNowMyState) PlaySoundVoiceWithSubtitle("introduction/hi_sly", "hi_sly");
		// Schedules the menu transform for 0.1 s after the voice clip ends, e.g. a 2.4 s clip
		// gives 2.5 s. With voice muted and subtitles off it is scheduled for 0.
		if (!Managers.GetSound().mute.voice || isShowSubtitle)
			LateCall(Managers.GetSound().GetAudio("introduction/hi_sly", true).length + 0.1f, _Start_MenuTransform, false);
		else
			LateCall(0, _Start_MenuTransform, false);
	}

	/// <summary>
	/// Clicking foxy skips the wait. The scheduled call is cancelled first so the transform doesn't
	/// run a second time.
	/// </summary>
	private void _Event_FoxyClick(CEvent e)
	{
		BreakLateCall(_Start_MenuTransform);
		PlaySoundSfx("Sounds/sfx/effects/tap_wav");
		_Start_MenuTransform();
	}

	/// <summary>
	/// The optional argument lets this serve both as a LateCall callback and as a direct call.
	/// </summary>
	private void _Start_MenuTransform(object obj = null)
	{
		// Removing the listener stops a later foxy click from starting the transform again.
		_foxy.removeEventListener(MouseEvent.CLICK, _Event_FoxyClick);
		PlayFromTo(_foxy, "present", "teach");
		PlayFromTo(_mBase, "_CURRENT", "start_menuTransform", _AnimState_MenuTransform0);
		if (_foxy_hack_0)
		{
			// Moves hack_0 up by the amount the screen height exceeds the SWF target height, e.g.
			// 1136 against 960 moves it 176 up.
			GET(_foxy, "foxyPresent/hack_0").y -= GetHeight() - BaseGUIManager.TARGET_RESOLUTION_SWF.y;
			_foxy_hack_0 = false;
		}
	}

	/// <summary>
	/// Builds the three control buttons from the clips button1 to button3, all routed to
	/// _Event_SelectControlButton, then plays the voice line asking for a choice.
	/// </summary>
	protected virtual void _AnimState_MenuTransform0(MovieClip arg)
	{
		_btns = new MButton[3];
		for (int i = 0; i < _btns.Length; i++)
		{
			string buttonName = "button" + (i + 1);
			_btns[i] = MButton.SafeCreate((MovieClip)_mBase.getChildByName(buttonName), buttonName, this, false, _Event_SelectControlButton);
		}
		if (isNowMyState) PlaySoundVoiceWithSubtitle("introduction/select_flight_controls", "select_flight_controls");
	}

	/// <summary>
	/// Handles the first choice: all three buttons fade out and the main clip plays to
	/// "end_menuTransform", whose end callback sets up the paper. The clicked clip's name picks the
	/// control, and its label is highlighted at full speed.
	/// </summary>
	private void _Event_SelectControlButton(MButton m, MouseEvent e)
	{
		for (int i = 0; i < _btns.Length; i++)
		{
			_btns[i].FadeOut();
		}
		PlayFromTo(_mBase, "start_menuTransform", "end_menuTransform", _AnimState_MenuTransform1);
		_controlSelect = _GetControlSelectFromNameMC((e.target as MovieClip).name);
		_SelectChangeHead(_controlSelect, 1f);
	}

	/// <summary>
	/// The buttons and their labels map to the same three choices; any other name gives
	/// default(ControlSelect).
	/// </summary>
	private ControlSelect _GetControlSelectFromNameMC(string clipName)
	{
		ControlSelect cs = default(ControlSelect);
		switch (clipName)
		{
			case "button1":
				cs = ControlSelect.ACCELEROMETER;
				break;
			case "button2":
				cs = ControlSelect.MTP;
				break;
			case "button3":
				cs = ControlSelect.JOYSTICK;
				break;
			case "buttonLabel1":
				cs = ControlSelect.ACCELEROMETER;
				break;
			case "buttonLabel2":
				cs = ControlSelect.MTP;
				break;
			case "buttonLabel3":
				cs = ControlSelect.JOYSTICK;
				break;
		}
		return cs;
	}

	/// <summary>
	/// Picking the current choice again does nothing. Otherwise the labels recolour at half time,
	/// the paper replays before the new tips appear, and the play button is shown again, since the
	/// settings page may have hidden it.
	/// </summary>
	public virtual void SelectChange(ControlSelect cs)
	{
		if (_controlSelect != cs)
		{
			_controlSelect = cs;
			_SelectChangeHead(_controlSelect, 0.5f);
			_StartAnimSelectChangeTips();
			_ShowPlayButton();
		}
	}

	/// <summary>
	/// Tweens each label's colour: the selected one to opaque yellow, the others to
	/// half-transparent light grey. The tween time is 0.5 × speedFactor, so 0.5 on the first pick
	/// and 0.25 on later changes.
	/// </summary>
	protected virtual void _SelectChangeHead(ControlSelect cs, float speedFactor)
	{
		MovieClip[] mcs = new MovieClip[3];
		bool[] mcs_selected = new bool[3];
		for (int i = 0; i < mcs.Length; i++)
		{
			mcs[i] = (MovieClip)_mBase.getChildByName("buttonLabel" + (i + 1)).getChildByName("label");
		}
		switch (cs)
		{
			case ControlSelect.ACCELEROMETER:
				mcs_selected[0] = true;
				break;
			case ControlSelect.MTP:
				mcs_selected[1] = true;
				break;
			case ControlSelect.JOYSTICK:
				mcs_selected[2] = true;
				break;
		}
		for (int i = 0; i < mcs.Length; i++)
		{
			MovieClip m = mcs[i];
			Hashtable args = new Hashtable();
			args.Add("time", 0.5f * speedFactor);
			args.Add("colorTransform", mcs_selected[i] ? new Color(0.976f, 0.851f, 0.075f, 1f) : new Color(0.941f, 0.937f, 0.933f, 0.5f));
			Tweener.addTween(m, args);
		}
	}

	/// <summary>
	/// Sets every label that exists back to white; any buttonLabel clip that is absent is skipped.
	/// </summary>
	protected virtual void _BreakHead()
	{
		for (int i = 0; i < 3; i++)
		{
			if (_mBase.getChildByName("buttonLabel" + (i + 1)) != null)
			{
				MovieClip m = (MovieClip)_mBase.getChildByName("buttonLabel" + (i + 1)).getChildByName("label");
				m.colorTransform = Color.white;
			}
		}
	}

	/// <summary>
	/// Records the page (0 for tips, 1 for settings, or 0 to 2 for the touch tip pages) before
	/// dispatching. For touch, only the checkbox of the current page stays checked.
	/// </summary>
	private void _SelectChangeTips(ControlSelect cs, int page)
	{
		_pageControls = page;
		switch (cs)
		{
			case ControlSelect.ACCELEROMETER:
				_SelectTo_Acc(page);
				break;
			case ControlSelect.MTP:
				_SelectTo_MTP(page);
				// check
				for (int i = 0; i < 3; i++)
				{
					MCheckBox mbc = GetElement("pageButton" + (i + 1)) as MCheckBox;
					if (mbc != null) mbc.isCheck = (i == page);
				}
				break;
			case ControlSelect.JOYSTICK:
				_SelectTo_JOY(page);
				break;
		}
	}

	/// <summary>
	/// The paper fades out and then back in, and the new tips are shown only after that. The
	/// content is hidden in the meantime.
	/// </summary>
	private void _StartAnimSelectChangeTips()
	{
		PlayFromTo(_paper, "fadeOut", "_END", _AnimState_EndAnimPaper0);
		GET(_mBase, "contentContainer").gotoAndStop("hide");
	}

	private void _AnimState_EndAnimPaper0(MovieClip arg)
	{
		PlayFromTo(_paper, "fadeIn", "active", _AnimState_EndAnimPaper1);
	}

	private void _AnimState_EndAnimPaper1(MovieClip arg)
	{
		_SelectChangeTips(_controlSelect, 0);
	}

	/// <summary>
	/// After the menu transform, the labels become clickable, each listener added only once. Page 0
	/// tips are shown, the paper plays to "active", foxy fades out and the play button appears.
	/// </summary>
	protected virtual void _AnimState_MenuTransform1(MovieClip arg)
	{
		_paper = (MovieClip)_mBase.getChildByName("paper");
		for (int i = 0; i < 3; i++)
		{
			MovieClip mc = GET(_mBase, "buttonLabel" + (i + 1));
			mc.buttonMode = true;
			if (!mc.hasEventListener(MouseEvent.CLICK)) mc.addEventListener(MouseEvent.CLICK, _Event_SelectButton);
		}
		_SelectChangeTips(_controlSelect, 0);
		PlayFromTo(_paper, "_CURRENT", "active");
		if (_foxy != null) PlayFromTo(_foxy, "teach", "fadeOut");
		_ShowPlayButton();
	}

	protected virtual void _ShowPlayButton()
	{
		// _isShowPlayButton keeps repeated calls from replaying the animation. The play MButton is
		// created only when the animator reaches "normal".
		if (_isNeedShowPlayButton && !_isShowPlayButton)
		{
			_isShowPlayButton = true;
			MovieClip container = GET(_mBase, "playButtonContainer");
			if (container != null)
			{
				MovieClip container2 = GET(container, "playButtonContainer2");
				MovieClip animator = GET(container2, "playButtonAnimator");
				MovieClip playButton = GET(animator, "playButton");
				playButton.stop();
				SideTo(container2, Side.BOTTOM);
				PlayFromTo(animator, "_START", "normal", true, _Anim_PlayButtonAnimatorEnd);
			}
		}
	}

	/// <summary>
	/// Plays the button away and removes the play element, so it can't be clicked while hidden.
	/// </summary>
	protected virtual void _HidePlayButton()
	{
		if (_isNeedShowPlayButton && _isShowPlayButton)
		{
			_isShowPlayButton = false;
			MovieClip container = GET(_mBase, "playButtonContainer");
			if (container != null)
			{
				MovieClip container2 = GET(container, "playButtonContainer2");
				MovieClip animator = GET(container2, "playButtonAnimator");
				MovieClip playButton = GET(animator, "playButton");
				playButton.stop();
				SideTo(container2, Side.BOTTOM);
				PlayFromTo(animator, "normal", "_END");
				if (ContainsElement("playButton")) RemoveElement(GetElement("playButton"));
			}
		}
	}

	private void _Anim_PlayButtonAnimatorEnd(MovieClip arg)
	{
		_play = MButton.SafeCreate(GET(arg, "playButton"), "playButton", this, false, _Event_PlayButton);
	}

	private void _Event_SelectButton(CEvent e)
	{
		// Label clicks are ignored while the paper is animating, so a new choice can't start
		// mid-transition.
		if (!IsPlay(_paper))
		{
			SelectChange(_GetControlSelectFromNameMC((e.target as MovieClip).name));
			PlaySoundSfx("Sounds/sfx/effects/tap_wav");
		}
	}

	private void _AnimState_SelectToEnd(MovieClip arg)
	{
	}

	/// <summary>
	/// Each _SelectTo_ method plays the main clip over its own label range and the content from
	/// state(n+1) to state(n+2); e.g. page 1 plays "state2" to "state3".
	/// </summary>
	private void _SelectTo_Acc(int numPage)
	{
		if (isNowMyState) PlaySoundVoiceWithSubtitle("introduction/ctrls_select_accelerometer", "ctrls_select_accelerometer");
		PlayFromTo(_mBase, "accelerometer", "touch");
		MovieClip content = GET(_mBase, "contentContainer");
		PlayFromTo(content, "state" + (numPage + 1), "state" + (numPage + 2), _AnimState_SelectToEnd);
		MButton.SafeCreate(GET(content, "content/settingButton"), "settingBtnAcc", this, false, _Event_SetStateSettingButton);
		__Configure_SETTING_BUTTON();
	}

	/// <summary>
	/// Touch has no settings page; three page checkboxes are made instead, with userData 0, 1 and 2
	/// holding each one's page index.
	/// </summary>
	private void _SelectTo_MTP(int numPage)
	{
		if (isNowMyState) PlaySoundVoiceWithSubtitle("introduction/ctrls_select_touch", "ctrls_select_touch");
		PlayFromTo(_mBase, "touch", "joystick");
		MovieClip content = GET(_mBase, "contentContainer");
		PlayFromTo(content, "state" + (numPage + 1), "state" + (numPage + 2), _AnimState_SelectToEnd);
		for (int i = 0; i < 3; i++)
		{
			MCheckBox mbc = MCheckBox.SafeCreate(GET(content, "pageButton" + (i + 1)), "pageButton" + (i + 1), this, false);
			mbc.check = _Event_SetStatePageCheckBox;
			mbc.userData = i;
		}
	}

	private void _SelectTo_JOY(int numPage)
	{
		if (isNowMyState) PlaySoundVoiceWithSubtitle("introduction/ctrls_select_joystick", "ctrls_select_joystick");
		PlayFromTo(_mBase, "joystick", "_END");
		MovieClip content = GET(_mBase, "contentContainer");
		PlayFromTo(content, "state" + (numPage + 1), "state" + (numPage + 2), _AnimState_SelectToEnd);
		MButton.SafeCreate(GET(content, "content/settingButton"), "settingBtnJoy", this, false, _Event_SetStateSettingButton);
		__Configure_SETTING_BUTTON();
	}

	/// <summary>
	/// Sets x so that x plus the width of the back clip equals 520, e.g. width 180 gives x 340.
	/// </summary>
	protected virtual void __Configure_SETTING_BUTTON()
	{
		MovieClip mcb = GET(_mBase, "contentContainer/content/settingButton");
		if (mcb != null)
		{
			LocationScreen.__Configure_HACK_BUTTON(this, mcb, "settings", "innerText", "f0s30e0");
			mcb.x = 520 - mcb.getChildByName("back").width;
		}
	}

	/// <summary>
	/// Opens the settings page for the current control and hides the play button. The back button's
	/// name is built from the setting button's name. The widgets start from the local fields:
	/// scroll bar 0 serves accelerometer and 1 joystick, chosen by the clicked button's name.
	/// </summary>
	private void _Event_SetStateSettingButton(MButton m, MouseEvent e)
	{
		_SelectChangeTips(_controlSelect, 1);
		MButton.SafeCreate(GET(_mBase, "contentContainer/content/backButton"), "backButton_" + m.name, this, false, _Event_SetStateNormalButton);
		_HidePlayButton();
		// __create
		MCheckBox mbc = MCheckBox.SafeCreate(GET(_mBase, "contentContainer/content/fixedCheck"), "fixedCheck_" + m.name, this, false);
		if (mbc != null)
		{
			mbc.check = _Event_FixedCheckBox;
			mbc.isCheck = _fixedJoystick;
		}
		MScrollBar ms = MScrollBar.SafeCreate(GET(_mBase, "contentContainer/content/sensitivityScroll" + (m.name == "settingBtnAcc" ? "0" : "1")), "sensitivityScroll_" + m.name, this, false);
		if (ms != null)
		{
			ms.change = _Event_SensitivityScrollBar;
			// Any other choice leaves the scroll bar's value as it was created.
			switch (_controlSelect)
			{
				case ControlSelect.ACCELEROMETER:
					ms.val = _sensitivityAcc;
					break;
				case ControlSelect.JOYSTICK:
					ms.val = _sensitivityJoystick;
					break;
			}
		}
		MCalibrateBox mcb = MCalibrateBox.SafeCreate(GET(_mBase, "contentContainer/content/calibrateBox"), "calibrateBox", this, false);
		if (mcb != null)
		{
			mcb.click = _Event_ClickCalibrateBox;
			mcb.enterFrame = _Event_EnterFrameCalibrateBox;
			mcb.val = _calibrateAcc;
		}
	}

	/// <summary>
	/// Writes only the local field; the value reaches app only through SaveParam.
	/// </summary>
	private void _Event_SensitivityScrollBar(MScrollBar m)
	{
		switch (_controlSelect)
		{
			case ControlSelect.ACCELEROMETER:
				_sensitivityAcc = m.val;
				break;
			case ControlSelect.JOYSTICK:
				_sensitivityJoystick = m.val;
				break;
		}
	}

	private void _Event_FixedCheckBox(MCheckBox m, MouseEvent e)
	{
		_fixedJoystick = m.isCheck;
	}

	private void _Event_SetStateNormalButton(MButton m, MouseEvent e)
	{
		_ShowPlayButton();
		_SelectChangeTips(_controlSelect, 0);
	}

	/// <summary>
	/// Clicking the current page's box checks it again, so there is always a checked page box.
	/// </summary>
	private void _Event_SetStatePageCheckBox(MCheckBox m, MouseEvent e)
	{
		if (_pageControls != (int)m.userData)
		{
			_SelectChangeTips(_controlSelect, (int)m.userData);
		}
		else
		{
			MCheckBox pageButton = GetElement("pageButton" + ((int)m.userData + 1)) as MCheckBox;
			if (pageButton != null)
			{
				pageButton.isCheck = true;
			}
		}
	}

	public override void Extern_Update()
	{
		base.Extern_Update();
	}

	private void _Event_ClickCalibrateBox(MCalibrateBox m, MouseEvent e)
	{
		// A click stores the device's current angle as the calibration.
		m.val = app.CalculateGameAngleY();
		_calibrateAcc = m.val;
	}

	private void _Event_EnterFrameCalibrateBox(MCalibrateBox m, CEvent e)
	{
		// Each frame, the box is given the live angle.
		m.angleCurrentY = app.CalculateGameAngleY();
	}

	/// <summary>
	/// Saves the settings, stops the voice, loads level 1, 1 and disposes the page.
	/// </summary>
	private void _Event_PlayButton(MButton m, MouseEvent e)
	{
		SaveParam();
		StopVoice();
		app.LoadLevel(1, 1);
		Dispose();
	}

	/// <summary>
	/// Writes only the settings that belong to the chosen control; any other choice writes nothing.
	/// </summary>
	public virtual void SaveParam()
	{
		switch (_controlSelect)
		{
			case ControlSelect.ACCELEROMETER:
				app.SetControl(Control.Accelerometer);
				app.SetBaseGameAngle(_calibrateAcc);
				app.SetBaseAccSensitivity01(_sensitivityAcc);
				break;
			case ControlSelect.MTP:
				app.SetControl(Control.Touchscreen);
				break;
			case ControlSelect.JOYSTICK:
				app.SetControl(Control.Joystick);
				app.SetBaseJoySensitivity01(_sensitivityJoystick);
				app.SetFixedJoy(_fixedJoystick);
				break;
		}
	}

	#region VOICE
	/// <summary>
	/// The voice always plays; the subtitle field is filled with the localised line or cleared.
	/// </summary>
	public virtual void PlaySoundVoiceWithSubtitle(string sound, string subtitleId)
	{
		PlaySoundVoice(sound);
		TextField subtitle = GETT(_mBase, "subtitle/subText");
		if (subtitle != null)
		{
			if (isShowSubtitle)
				LocSet(subtitle, subtitleId, "f1s27e0");
			else
				subtitle.text = string.Empty;
		}
	}

	/// <summary>
	/// Returns true here, so foxy is always visible and the voice timing branch is always used
	/// unless a subclass overrides it.
	/// </summary>
	public virtual bool isShowSubtitle
	{
		get { return true; }
	}
	#endregion
}
