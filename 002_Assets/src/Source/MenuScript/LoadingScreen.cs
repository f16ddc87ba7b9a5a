/*
 * Full-screen loading overlay. The constructor picks frame state1 or state2 depending on whether
 * the menu is shown first, centers the clip and stretches its backdrop past the screen edges. Once
 * Send is called, each update fades the label out over _timeForHide, but only in the menu-first
 * case, and keeps the overlay in front.
 */
using System;
using Boo.Lang.Runtime;
using pumpkin.display;
using UnityEngine;

[Serializable]
public partial class LoadingScreen : PageGUI
{
	public LoadingScreen(GUIManager2 manager) : base(manager)
	{
        _border = 100;
        onlyLifeInSelfState = false;
        _isMenuShowFirst = BaseGUIManager.isMenuShowFirst;
	    _timeForHide = gui.timeForHideZenmeNix;
		_mBase = CreateRootMC("LoadingScreen.swf", "Main");
        _mBase.gotoAndStop("state" + (!_isMenuShowFirst ? 1 : 2));
		SetPos(_mBase, GetPointByScreen(new Vector2(Mathf.Ceil(_screen.x/ 2), Mathf.Ceil(_screen.y/2))));
        var back = GET(_mBase, "content/back");
	    // The backdrop overhangs each edge by _border: for a 1024-wide screen at scale 1 it starts
	    // at -612 and spans 1224.
	    back.x = (-_screen.x / 2 - _border) / BaseGUIManager.scale;
	    back.y = (-_screen.y / 2 - _border) / BaseGUIManager.scale;
	    back.scaleX = (_screen.x + _border * 2) / back.width / BaseGUIManager.scale;
	    back.scaleY = (_screen.y + _border * 2) / back.height / BaseGUIManager.scale;

        if(!_isMenuShowFirst)
            LocSet(GETT(_mBase, "content/loading/innerText"), "loading", "f0s28e0");
	}

    public override void Extern_Update()
    {
        base.Extern_Update();

        if(_hiding && _isMenuShowFirst)
        {
            _timer -= deltaTime;
            var mc = GET(_mBase, "content/label");
            // Alpha drops linearly from 1 as the timer counts down.
            mc.alpha = _timer / _timeForHide;
        }
        SetFront(_mBase);
    }

    public override void Send(string str)
    {
        _hiding = true;
        _timer = _timeForHide;
    }
}
