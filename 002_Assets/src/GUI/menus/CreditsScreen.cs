/*
 * Shows a credits page built from two page clips stacked vertically and scrolls them in an endless
 * loop. A one-finger drag moves the pages and averages their velocity. After release,
 * Extern_Update keeps moving them by that velocity, eased toward a constant upward drift once
 * _SetSpeedModificator enables it a few seconds after entry. _AlignmentSeg wraps any page that
 * leaves the visible area by the total content height. ChangeMenuEvent resets the layout on entry
 * and cancels the drift on exit.
 */
using UnityEngine;
using System;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

[Serializable]
public partial class CreditsScreen : PageGUI {

    // public:
    public CreditsScreen(GUIManager2 manager): base(manager) {
        _Init();
    }
    
    private void _Init() {
        INIT_POSITION = new Vector2(-1024, 0);
        SEG_MAX = 2;
        // Delay in seconds before the automatic drift starts.
        _timeForStartMove = 3.0f;
        // -1 means no finger is tracked.
        _fingerId = -1;
        _impulseFactor = new Vector2(0, 1);
        // Friction limits how far velocity.y moves toward the drift speed each frame; see
        // Extern_Update.
        _friction = new Vector2(0, -40);
        _speedModificator = new Vector2(0, -100);
        _seg = new MovieClip[SEG_MAX];
        _segH = new float[SEG_MAX];
        _mBackground = CreateRootMC("Shared1.swf", "Background", -PagePosition(Side.LEFT, Side.BOTTOM));
        _mBase = CreateRootMC("Union.swf", "CreditsScreen");
        _mBase.stopAll();
        position = INIT_POSITION;
        AddScreen(position + PagePosition(Side.CENTER, Side.TOP));
        var mcBack = CreateRootMC("SettingScreen.swf", "BackButton");
        MoveRootMC(mcBack, new Vector2(10, GetHeight() - mcBack.height) + PagePosition(Side.CENTER, Side.TOP));
        var backButton = MButton.SafeCreate(mcBack, "backButton", this, false, _Event_BackButton);
        MButton.SafeCreate(GET(_mBase, "page1/credits1/referenceButton"), "referenceButton", this, false, _Event_ReferenceButton);
        MButton.SafeCreate(GET(_mBase, "page1/eulaButton"), "eulaButton", this, false, _Event_EulaButton);
        MButton.SafeCreate(GET(_mBase, "page1/policyButton"), "policyButton", this, false, _Event_PolicyButton);
        MButton.SafeCreate(GET(_mBase, "page1/serviceButton"), "serviceButton", this, false, _Event_ServiceButton);
        // When this flag is set, the link buttons are hidden and the page content is raised 260 to
        // close the gap.
        if (PluginTools.isAmazonKidsApp) {
            (GetElement("referenceButton") as MButton).mc.visible = false;
            (GetElement("eulaButton") as MButton).mc.visible = false;
            (GetElement("policyButton") as MButton).mc.visible = false;
            (GetElement("serviceButton") as MButton).mc.visible = false;
            GET(_mBase, "page1/credits1").y -= 260;
            GET(_mBase, "page2").y -= 260;
        }
        if (PluginTools.isGenericApp) (GetElement("referenceButton") as MButton).mc.visible = false;
        if (PluginTools.isLorneTixApp) {
        }
        _GetPageInitValue();
        LoadCall(InitLoad);
    }

    private void _GetPageInitValue() {
        for(var i = 0; i < SEG_MAX; i++) _seg[i] = GET(_mBase, "page" + (i + 1));
        for(var i = 0; i < _seg.Length; i++) {
            // _segH[0] is the first page's top offset; each later entry is the gap between the
            // previous page's bottom and this page's top. _heightAll sums heights and gaps and is
            // the wrap period. For example, page1 at y 50 with height 800 and page2 at y 900 with
            // height 600 give gaps 50 and 50 and a total of 1500.
            if (i > 0) _segH[i] = _seg[i].y - (_seg[i - 1].y + _seg[i - 1].height);
            else _segH[i] = _seg[0].y;
            _heightAll += _seg[i].height + _segH[i];
        }
    }

    private void InitLoad() {
        // Listeners go on both the background and the base, so a drag anywhere registers.
        _mBackground.addEventListener(MouseEvent.MOUSE_UP, e => _Event_Up(e as MouseEvent));
        _mBackground.addEventListener(MouseEvent.MOUSE_DOWN, e => _Event_Down(e as MouseEvent));
        _mBackground.addEventListener(MouseEvent.MOUSE_MOVE, e => _Event_Move(e as MouseEvent));
        _mBackground.addEventListener(CEvent.ENTER_FRAME, _Event_Frame);
        _mBase.addEventListener(MouseEvent.MOUSE_UP, e => _Event_Up(e as MouseEvent));
        _mBase.addEventListener(MouseEvent.MOUSE_DOWN, e => _Event_Down(e as MouseEvent));
        _mBase.addEventListener(MouseEvent.MOUSE_MOVE, e => _Event_Move(e as MouseEvent));
        _mBase.addEventListener(CEvent.ENTER_FRAME, _Event_Frame);
        AddTextLink(_mBase, "page1/eulaButton/label/innerText", "eula", "f0s45e0");
        AddTextLink(_mBase, "page1/policyButton/label/innerText", "privacyPolicy", "f0s45e0");
        AddTextLink(_mBase, "page1/serviceButton/label/innerText", "termsOfService", "f0s45e0");
    }

    private void _Event_Move(MouseEvent e) {
        var deltaY = 0.0f;
        // Movement counts only for the tracked finger and a valid touch index; otherwise deltaY
        // stays 0.
        if (_fingerId == e.touch.fingerId) if (e.touchId < Input.touchCount) deltaY = Input.GetTouch(e.touchId).deltaPosition.y;
        if (_fingerId == e.touch.fingerId) {
            _AdditionSeg(new Vector2(0, -deltaY));
            _velocitySamples++;
            // A running mean of per-second velocity: v += (sample - v) / n. Samples 10 then 20
            // give 10, then 15. deltaTime is clamped to at least 5 ms to avoid dividing by near
            // zero.
            _velocity += (new Vector2(0, -deltaY / Mathf.Clamp(deltaTime, 0.005f, Mathf.Infinity) * _impulseFactor.y) - _velocity) / _velocitySamples;
        }
    }

    private void _Event_Frame(CEvent e) {
    }

    private void _Event_Down(MouseEvent e) {
        if (isBlock) return;
        // Only the first finger down is tracked; pressing it restarts velocity averaging.
        if (_fingerId == -1) {
            _fingerId = e.touch.fingerId;
            _velocity = Vector2.zero;
            _velocitySamples = 0;
        }
    }

    private void _Event_Up(MouseEvent e) {
        if (isBlock) return;
        if (_fingerId == e.touch.fingerId) _fingerId = -1;
    }

    override public void Extern_Update() {
        base.Extern_Update();
        if (isNowMyState) {
            if (isBlock) return;
            if (_fingerId == -1) {
                // Moves velocity toward -100 by at most 40 per frame, so from 0 it goes -40, -80,
                // -100 and stays there.
                if (_isUseSpeedModificator) _velocity.y += Mathf.Clamp(_speedModificator.y - _velocity.y, _friction.y, -_friction.y);
                _AdditionSeg(_velocity * deltaTime);
            }
            _AlignmentSeg();
        }
    }

    override public void ChangeMenuEvent(string state) {
        if (isNowMyState) {
            // On entry the layout and velocity are reset and the drift is scheduled after
            // _timeForStartMove.
            _DiscardDeltaSeg();
            _velocity = Vector2.zero;
            LateCall(_timeForStartMove, _SetSpeedModificator, false);
            SetLanguageMC(GET(_mBase, "page1/logotype"), app.GetLanguageShort());
        } else if (isBefoMyState) {
            // Leaving the screen cancels a pending drift and stops any active one.
            BreakLateCall(_SetSpeedModificator);
            _isUseSpeedModificator = false;
        }
    }

    private void _Event_BackButton(MButton m, MouseEvent e) { gui.state = "MainScreen"; }
    private void _Event_ReferenceButton(MButton m, MouseEvent e) { Application.OpenURL("http://studio.example/"); }
    private void _Event_EulaButton(MButton m, MouseEvent e) { Application.OpenURL(Localization.Get("eulaURL_Android")); }
    private void _Event_PolicyButton(MButton m, MouseEvent e) { Application.OpenURL(Localization.Get("policyURL")); }
    private void _Event_ServiceButton(MButton m, MouseEvent e) { Application.OpenURL(Localization.Get("serviceURL")); }

    /// <summary>
    /// Enables the drift only if this screen is still current when the timer fires.
    /// </summary>
    private void _SetSpeedModificator(object obj) { _isUseSpeedModificator = isNowMyState; }
    private void _AdditionSeg(Vector2 v) {
        for(var i = 0; i < _seg.Length; i++) { _seg[i].y += v.y; }
    }

    private void _DiscardDeltaSeg() {
        // Rebuilds the original layout from the stored top offset and gaps.
        var y = _segH[0];
        for(var i = 0; i < _seg.Length; i++) {
            _seg[i].y = y;
            if (i < _seg.Length - 1) y += _seg[i].height + _segH[i + 1];
        }
    }

    private void _AlignmentSeg() {
        for(var i = 0; i < _seg.Length; i++) {
            // A page wraps down by _heightAll once it is fully above the visible top, and up once
            // its top passes below the stage bottom.
            if (!(_seg[i].y >= -position.y - _seg[i].height)) _seg[i].y += _heightAll;
            if (!(_seg[i].y <= _stage.stageHeight - position.y)) _seg[i].y -= _heightAll;
        }
    }

} // class CreditsScreen
