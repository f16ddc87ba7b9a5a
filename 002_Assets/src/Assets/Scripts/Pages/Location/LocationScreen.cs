/*
 * Drives a horizontally swipeable carousel of location cards, one "Informer" clip per location,
 * built at startup from the app's star, level-completion, lock and animated flags. A single
 * tracked touch drags the card container; on release the selected index steps by one. Each frame,
 * Extern_Update eases the container so the selected card sits centred, then refreshes the
 * cross-faded backgrounds, the title, open messages, the one-time unlock animation and card
 * scaling. Card states ("normal", "block", "message", "messageHide", "open") chain through
 * animation callbacks. Purchase messages unlock every card or hide the buttons. The static
 * locationIndex carries the selection between visits.
 */
using UnityEngine;
using System.Collections.Generic;
using pumpkin.display;
using pumpkin.events;
using pumpkin.text;

[System.Serializable]
public class LocationScreen : PageGUI
{
	/// <summary>
	/// Screen offset used for position before AddScreen; ALIGNMENT is added to every placement
	/// below.
	/// </summary>
	private Vector2 INIT_POSITION = new Vector2 (0, -768);
	private Vector2 ALIGNMENT;
	private float SPEED_SMOOTH_DAMP = 0.05f;
	private float INFORMER_MIN_SCALE = 0.75f;
	private float INFORMER_MAX_SCALE = 1.05f;
	
	private MovieClip _mBase;
	private MovieClip _backgroundContainer;
	private MovieClip _infoContainer;
	private MovieClip _descript;
	private List<InfoLocationMenu> _infoLocation = new List<InfoLocationMenu> ();
	/// <summary>
	/// Two background slots holding the lower and higher index of the two cards nearest the centre;
	/// _backgroundIndex records which location each slot currently shows.
	/// </summary>
	private MovieClip[] _background = new MovieClip[2];
	private int[] _backgroundIndex = new int[2];
	/// <summary>
	/// -1 forces the next _Descript_Update to rewrite the title.
	/// </summary>
	private int _indexDescript = -1;
	/// <summary>
	/// Id of the finger that owns the current drag, or -1 when no drag is active; only that
	/// finger's move and up events act.
	/// </summary>
	private int _fingerId = -1;
	private int _selectIndex;
	private float _spaceX = 500f;
	private float _speedSlider = 0.1f;
	/// <summary>
	/// Pixel distance separating a tap from a swipe, used by click, up and move handlers.
	/// </summary>
	private float _reactDist = 30f;
	private float _velocity;
	private Vector2 _startInfoContainerPosition;
	public static int locationIndex;
	
	public LocationScreen (GUIManager2 manager) : base (manager)
	{
		ALIGNMENT = PagePosition (PageGUI.Side.CENTER, PageGUI.Side.TOP);
		_Init ();
	}
	
	private void _Init ()
	{
		_mBase = CreateRootMC("LocationScreen.swf", "LocationScreen");
		_mBase.stopAll();
		position = INIT_POSITION;
		AddScreen (position + ALIGNMENT);
		
		_backgroundContainer = GET (_mBase, "backgroundContainer");
		base.SideTo (_backgroundContainer, PageGUI.Side.BOTTOM);
		
		// ====== BACK BUTTON =====
		MovieClip btnBack = CreateRootMC ("SettingScreen.swf", "BackButton");
		// Bottom-left corner: y is screen height minus button height plus one pixel.
		MoveRootMC (btnBack, new Vector2 (10, GetHeight () - btnBack.height + 1) + ALIGNMENT);
		MButton.SafeCreate (btnBack, "backButton", this, false, _Event_BackButton);
		
		// ===== UNLOCK BUTTON =======
		MovieClip btnUnlock = CreateRootMC ("LocationScreen.swf", "UnlockButton");
		MButton.SafeCreate (btnUnlock, "unlockButton", this, false, _Event_UnlockButton);
		btnUnlock.visible = app.isQuickUnlockButtonVisible;

		// ===== REMOVE ADS BUTTON =======
		MovieClip btnRemove = CreateRootMC ("LocationScreen.swf", "RemoveADSButton");
		MButton.SafeCreate (btnRemove, "removeADSButton", this, false, _Event_RemoveADSButton);
		btnRemove.visible = app.isRemoveAdsButtonVisible;
		
		// == SETUP ==
		__Configure_UNLOCKALL_REMOVEADS (this, btnUnlock, btnRemove, ALIGNMENT);
		
		// ===== NUM STAR = ======
		MovieClip summaryStar = CreateRootMC ("LocationScreen.swf", "StarAll");
		MoveRootMC (summaryStar, new Vector2 (GetWidth () - summaryStar.width - 20f, 10) + ALIGNMENT);
		(summaryStar.getChildByName ("numStar") as TextField).text = app.GetTotalStarSummary().ToString ();
		AddTextLink (summaryStar, "innerText", "total", "f0s18e0");
		
		// ==== INIT ===
		_infoContainer = CreateMovieClip (PathToSWF("LocationScreen.swf"), "Empty");
		_mBase.addChild (_infoContainer);
		// One card per location; card i is shown for app location i + 1.
		for (int i = 0; i < app.GetCountLocation(); i++) _CreateInformer (i);
		
		// Listeners for dragging are attached only after loading finishes, via LoadCall.
		LoadCall (InitLoad);
	}
	
	private void InitLoad ()
	{
		_mBase.addEventListener (MouseEvent.MOUSE_UP, _Event_Up);
		_mBase.addEventListener (MouseEvent.MOUSE_DOWN, _Event_Down);
		_mBase.addEventListener (MouseEvent.MOUSE_MOVE, _Event_Move);
	}
	
	/// <summary>
	/// Places the unlock button 15 px from the right edge and the remove-ads button to its left,
	/// shifted by unlock.width + 15 only when unlock is visible. For example, with width 1024,
	/// unlock width 200 and remove-ads width 180, unlock lands at x 809 and remove-ads at 614; with
	/// unlock hidden, remove-ads moves to 829. Both rows use the remove-ads height for y.
	/// </summary>
	public static void __Configure_UNLOCKALL_REMOVEADS (PageGUI page, MovieClip unlock, MovieClip removeads, Vector2 ALIGNMENT)
	{
		if (unlock.visible) __Configure_HACK_BUTTON (page, unlock, "unlockAll", "label/innerText", "f0s24e0");
		if (removeads.visible) __Configure_HACK_BUTTON (page, removeads, "removeAds", "label/innerText", "f0s24e0");
		float spaceX = unlock.visible ? unlock.width + 15 : 0;
		page.MoveRootMC (unlock, new Vector2 (page.GetWidth () - unlock.width - 15, page.GetHeight () - removeads.height/2 - 45) + ALIGNMENT);
		page.MoveRootMC (removeads, new Vector2 (page.GetWidth () - removeads.width - 15 - spaceX, page.GetHeight () - removeads.height/2 - 45) + ALIGNMENT);
	}
	
	/// <summary>
	/// Switches the "back" and "label" children to the current language frame and localizes the
	/// label text. It then moves to the "down" frame and repeats the language setting on "back"
	/// there, before returning to "up".
	/// </summary>
	public static void __Configure_HACK_BUTTON (PageGUI page, MovieClip mc, string label, string pathLabel, string font)
	{
		if (mc != null) 
		{
			page.SetLanguageMC (page.GET (mc, "back"), page.app.GetLanguageShort());
			page.SetLanguageMC (page.GET (mc, "label"), page.app.GetLanguageShort());
			page.LocSet (page.GETT (mc, pathLabel), label, font);
			mc.gotoAndStop ("down");
			page.SetLanguageMC (page.GET (mc, "back"), page.app.GetLanguageShort());
			mc.gotoAndStop ("up");
		}
	}
	
	/// <summary>
	/// Sums stars and completion flags over the location's levels (both 1-based), then forwards
	/// them. The isBlock expression reduces to locked || not animated, so an unlocked location
	/// whose unlock animation has not yet played starts blocked, and _Anim_Update later opens it.
	/// </summary>
	private void _CreateInformer (int index)
	{
		int star = 0;
		bool[] levelComplete = new bool[(int)app.CountLevel (index + 1)];
		for (int i = 0; i < (int)app.CountLevel (index + 1); i++)
		{
			star += (int)app.GetStarCount (index + 1, (uint)(i + 1));
			levelComplete[i] = app.IsCompleteLevel (index + 1, (uint)(i + 1)); 
		}
		bool isBlock = app.IsLockLocation ((uint)(index + 1));
		isBlock = isBlock || ! isBlock &&  ! app.GetLocationAnimated ((uint)(index + 1));
		_CreateInformer (index, isBlock, star, levelComplete, app.GetLocationAnimated ((uint)(index + 1)));
	}
	
	private void _CreateInformer (int index, bool isBlock, int star, bool[] levelComplete, bool isAnim)
	{
		MovieClip mc = CreateMovieClip (PathToSWF("LocationScreen.swf"), "Informer");
		_infoContainer.addChild (mc);
		
		MovieClip mcIco = CreateMovieClip (PathToSWF("LocationScreen.swf"), "Location_" + (index + 1));
		GET(mc, "containerIco").addChild (mcIco);
	
		// Cards sit 500 px apart from the screen centre. Card 2 is at width/2 + 1000, so a
		// container x of -1000 brings it to the centre.
		mc.x = Mathf.Ceil (GetWidth () / 2 + index * _spaceX + ALIGNMENT.x);
		mc.y = Mathf.Ceil (GetHeight () / 2 + ALIGNMENT.y);
	
		InfoLocationMenu info = new InfoLocationMenu (index, isBlock, star, levelComplete, mc, isAnim);
		mc.userData = info;
		// Clicks and drags are handled per card, with the InfoLocationMenu stored in userData so
		// handlers and animation callbacks can find it.
		_SetInformerState (info, !isBlock ? "normal" : "block");
		
		mc.buttonMode = true;
		mc.addEventListener (MouseEvent.CLICK, _Event_ClickInformer);
		mc.addEventListener (MouseEvent.MOUSE_UP, _Event_UpInformer);
		mc.addEventListener (MouseEvent.MOUSE_DOWN, _Event_DownInformer);
		mc.addEventListener (MouseEvent.MOUSE_LEAVE, _Event_LeaveInformer);
		mc.addEventListener (MouseEvent.MOUSE_MOVE, _Event_MoveInformer);
		_infoLocation.Add (info);
	}

	/// <summary>
	/// Sets a card's state and its frames. "message" and "open" play animations whose callbacks
	/// return the card to "block" or "normal".
	/// </summary>
	private void _SetInformerState (InfoLocationMenu informer, string state)
	{
		informer.state = state;
		switch (state)
		{
		case "normal":
			informer.mc.gotoAndStop ("state1");
			SetColor ((MovieClip)GET (informer.mc, "containerIco").getChildAt(0), new Color (1, 1, 1, 1));
			// Completion dots are created only once per card; isInitPoint stops repeats when the
			// card re-enters "normal" after a hide or open.
			if (! informer.isInitPoint)
			{
				MovieClip panel = GET (informer.mc, "panel/pointPanel");
				for (int i = 0; i < informer.levelComplete.Length; i++) if (informer.levelComplete[i])
				{
					MovieClip point = CreateMovieClip (PathToSWF("LocationScreen.swf"), "Point");
					point.x = 4;
					// Dots stack upward, 10.8 px apart: level 0 at y 224, level 10 at about 116.
					point.y = 224 - i * 10.8f;
					panel.addChild (point);
				}
				informer.isInitPoint = true;
			}
			TextField textStar = GET (informer.mc, "panel/starPanel").getChildByName("numStar") as TextField;
			textStar.text = informer.star.ToString ();
			break;
			
		case "block":
			informer.mc.gotoAndStop ("state2");
			SetColor ((MovieClip)GET (informer.mc, "containerIco").getChildAt(0), new Color (0.6f, 0.6f, 0.6f, 1));
			TextField textNeedStar = GET (informer.mc, "starNeed").getChildByName("numStar") as TextField;
			textNeedStar.text = app.GetLocationStarsToUnlock (informer.index + 1).ToString ();
			break;
		
		case "message":
			PlayFromTo (informer.mc, "state3", "state4");
			TextField textStarMess = GET (informer.mc, "message/insertText").getChildByName("numStar") as TextField;
			// Shows how many more stars are needed: the location's unlock requirement minus the
			// player's total.
			textStarMess.text = (app.GetLocationStarsToUnlock (informer.index + 1) - app.GetTotalStarSummary ()).ToString ();
			GET (informer.mc, "message/insertText/star").x = Mathf.Ceil (textStarMess.x + textStarMess.width + 5);
			// The name comes from _indexDescript, which _Descript_Update keeps equal to the
			// centred card; messages are only opened on the centred card.
			LocSet (GETT (informer.mc, "message/locationName"), Labels.locationKey[_indexDescript], "f0s45e0");
			GUIManager2.MakeInsertText (GETT (informer.mc, "message/centerText"), "youNeedMoreStars", "f1s27e0");
			LocSet (GETT (informer.mc, "message/bottomText"), "tryGetMoreStars", "f0s24e0");
			LocSet (GETT (informer.mc, "message/okText"), "ok", "f0s28e0");
			if (isNowMyState) PlaySoundVoiceReplay ("tips/tip_you_need_collect_more_stars_to_unlock");
			
			break;
			
		case "messageHide":
			PlayFromTo (informer.mc, "state4", "state5", _AnimState_MessageHideEnd);
			break;
			
		case "open":
			PlayFromTo (informer.mc, "state5", "state6", _AnimState_OpenHideEnd);
			PlaySoundSfxAdditive ("Sounds/sfx/effects/unlock_location");
			break;
				
		}
	}
	
	private void _AnimState_OpenHideEnd (MovieClip arg)
	{
		_SetInformerState (arg.userData as InfoLocationMenu, "normal"); 
	}

	private void _AnimState_MessageHideEnd (MovieClip arg)
	{
		_SetInformerState (arg.userData as InfoLocationMenu, "block");
	}

	/// <summary>
	/// Horizontal screen distance from card index to the stage centre: positive to the right,
	/// negative to the left.
	/// </summary>
	private float _GetDistToCenter (int index)
	{
		return LocalToGlobal (_infoContainer.getChildAt (index)).x - _stage.stageWidth / 2;
	}
	
	/// <summary>
	/// Neighbour on the far side of the centre from the nearest card. If the nearest card is right
	/// of centre, it returns near - 1. Mathf.Sign gives 1 for zero, so an exactly centred card 0
	/// yields -1; _GetBackgroundIndex clamps this.
	/// </summary>
	private int _GetSecondNear ()
	{
		int near = _GetNear ();
		return (int)(near - Mathf.Sign (_GetDistToCenter (near)));
	}
	
	/// <summary>
	/// Linear scan for the card closest to the centre; returns -1 when the container has no
	/// children.
	/// </summary>
	private int _GetNear ()
	{
		float minimum = 10000;
		int ret = -1;
		for (int i = 0; i < _infoContainer.numChildren; i++)
		{
			float distToCenter = Mathf.Abs (_GetDistToCenter (i));
			if (distToCenter < minimum) 
			{
				minimum = distToCenter;
				ret = i;
			}
		}
		return ret;
	}

	// ====== LISTENERS ============
	
	private void _Event_ClickInformer (MouseEvent e)
	{
		// Returns early while the inherited isBlock flag is set, like the other drag and touch
		// handlers.
		if (isBlock) return;
		// A card counts as clicked only if the container has moved less than _reactDist since
		// touch-down, so swipes do not open levels.
		float dragX = _startInfoContainerPosition.x - _infoContainer.x;
		if (Mathf.Abs (dragX) < _reactDist)
		{
			InfoLocationMenu info = (e.target as MovieClip).userData as InfoLocationMenu;
			// Only the centred card reacts. The else belongs to the inner if: a blocked card
			// toggles its message, and an open card goes to the level screen.
			if (info.index == _GetNear ()) if (info.isBlock)  _SetInformerState (info, info.state == "message" ? "messageHide" : "message");
			else gui.state = "LevelScreen";
		}
	}
	
	private void _Event_UpInformer (MouseEvent e)
	{
		InfoLocationMenu info = (e.target as MovieClip).userData as InfoLocationMenu;
		info.tap = false;
	}
	
	/// <summary>
	/// Presses only the selected card in a resting state, enlarging it to 1.05 until release, leave
	/// or drag clears tap.
	/// </summary>
	private void _Event_DownInformer (MouseEvent e)
	{
		if (isBlock) return;
		InfoLocationMenu info = (e.target as MovieClip).userData as InfoLocationMenu;
		if (info.index == _selectIndex) if (info.state == "normal" || info.state == "block")
		{
			MovieClip ico = GET (info.mc, "containerIco");
			info.tap = true;
			info.scale = INFORMER_MAX_SCALE;
		}
	}
	
	private void _Event_LeaveInformer (MouseEvent e)
	{
		InfoLocationMenu info = (e.target as MovieClip).userData as InfoLocationMenu;
		info.tap = false;
	}
	
	private void _Event_MoveInformer (MouseEvent e)
	{
		if (isBlock) return;
		InfoLocationMenu info = (e.target as MovieClip).userData as InfoLocationMenu;
		// Cancels the press once the drag passes _reactDist.
		if (info.tap) info.tap = Mathf.Abs (_startInfoContainerPosition.x - _infoContainer.x) < _reactDist;
	}
	
	/// <summary>
	/// The first finger down takes ownership and records the container's start position for drag
	/// distance.
	/// </summary>
	private void _Event_Down (MouseEvent e)
	{
		if (isBlock) return;
		if (_fingerId == -1)
		{
			_fingerId = e.touch.fingerId;
			_startInfoContainerPosition = new Vector2 (_infoContainer.x, _infoContainer.y);
		}
	}
	
	/// <summary>
	/// dragX is positive when the content moved left. For example, at _selectIndex 1, an 80 px drag
	/// left exceeds 30 and gives next index 2, clamped to the last card. If the selection has
	/// drifted more than one card from the nearest, it snaps to the nearest instead.
	/// </summary>
	private void _Event_Up (MouseEvent e)
	{
		if (isBlock) return;
		if (_fingerId == e.touch.fingerId)
		{
			_fingerId = -1;
			float dragX = _startInfoContainerPosition.x - _infoContainer.x;
			if (Mathf.Abs (dragX) > _reactDist)
			{
				int near = _GetNear ();
				int nextIndex = (int)Mathf.Clamp (_selectIndex + Mathf.Sign (dragX), 0, _infoLocation.Count - 1);
				if (Mathf.Abs (_selectIndex - near) <= 1) _selectIndex = nextIndex;
				else _selectIndex = near;
				PlaySoundSfx ("Sounds/sfx/effects/swish2_wav");
			}
		}
	}

	private void _Event_Move (MouseEvent e)
	{
		if (isBlock) return;
		float delta = default (float);
		// Delta is read only while the event's touch index is still valid for Input; otherwise it
		// stays 0.
		if (_fingerId == e.touch.fingerId && e.touchId < Input.touchCount)
		{
			delta = Input.GetTouch (e.touchId).deltaPosition.x;
		}
		
		if (_fingerId == e.touch.fingerId) _infoContainer.x = _infoContainer.x + delta;
	}

	public override void Extern_Update ()
	{
		base.Extern_Update ();
		if (! isNowMyState) return;
		// While no finger drags, the container eases toward -(_selectIndex * 500), which centres
		// the selected card; during a drag it follows the finger only.
		if (_fingerId == -1) _infoContainer.x = Mathf.SmoothDamp (_infoContainer.x, -(_selectIndex * _spaceX), 
			ref _velocity, _speedSlider, Mathf.Infinity, deltaTime);
			
		_Background_Update ();
		_Descript_Update ();
		_Message_Update ();
		_Anim_Update ();
		_Informer_Update ();
		
		// Stored every frame so ChangeMenuEvent can restore the selection on return.
		locationIndex = _selectIndex;
			
	}

	private void _Informer_Update ()
	{
		for (int i = 0; i < _infoLocation.Count; i++)
		{
			MovieClip ico = (MovieClip)GET (_infoLocation[i].mc, "containerIco").getChildAt(0);
			// Untapped cards scale from 0.75 to 1 with closeness to the centre. With _screen.x
			// 1024, a card 256 px off-centre gets t 0.5, scale 0.875; Lerp clamps t, so distant
			// cards stay at 0.75.
			if (! _infoLocation[i].tap) _infoLocation[i].scale = Mathf.Lerp (INFORMER_MIN_SCALE, 1f, 
				1 - (Mathf.Abs (_GetDistToCenter (i)) / (_screen.x / 2)));
			ico.scaleX = Mathf.SmoothDamp (ico.scaleX, _infoLocation[i].scale, ref _infoLocation[i].velocityScale,
				SPEED_SMOOTH_DAMP, Mathf.Infinity, deltaTime);
			ico.scaleY = ico.scaleX;
		}
	}
	
	/// <summary>
	/// Plays the unlock animation once, when an unlocked, not-yet-animated location reaches the
	/// centre; the saved animated flag prevents replays.
	/// </summary>
	private void _Anim_Update ()
	{
		int near = _GetNear ();
		if (! app.GetLocationAnimated ((uint)(near + 1)) && ! app.IsLockLocation ((uint)(near + 1)))
		{
			_SetInformerState (_infoLocation[near], "open");
			_infoLocation[near].isBlock = false;
			_infoLocation[near].isAnim = true;
			app.SetLocationAnimated ((uint)(near + 1), true);
			app.SaveLevels ();
		}
	}
	
	/// <summary>
	/// Closes any open message on a card that is no longer centred.
	/// </summary>
	private void _Message_Update ()
	{
		int near = _GetNear ();
		for (int i = 0; i < _infoLocation.Count; i++) if (_infoLocation[i].index != near && _infoLocation[i].state == "message")
			_SetInformerState (_infoLocation[i], "messageHide");
	}

	/// <summary>
	/// Rewrites the title only when the centred card changes; the title clip is created on first
	/// use.
	/// </summary>
	private void _Descript_Update ()
	{
		int index = _GetNear ();
		if (index != _indexDescript)
		{
			_indexDescript = index;
			if (_descript == null)
			{
				_descript = CreateMovieClip (PathToSWF("LocationScreen.swf"), "Descript");
				_descript.x = Mathf.Ceil (_stage.stageWidth / 2 + ALIGNMENT.x);
				_descript.y = Mathf.Ceil (30 + ALIGNMENT.y);
				_mBase.addChild (_descript);
			}
			LocSet (GETT (_descript, "innerText"), Labels.locationKey[_indexDescript], "f0s60e4");
		}
	}

	/// <summary>
	/// Replaces a slot's clip only when its location index changes. The higher-index slot fades
	/// with its card's distance from centre: 125 px off gives alpha 0.75, 500 px gives 0.
	/// </summary>
	private void _Background_Update ()
	{
		int[] backgroundIndex = _GetBackgroundIndex ();
		
		for (int i = 0; i < _background.Length; i++)
		{
			if (_backgroundIndex[i] != backgroundIndex[i] && _background[i] != null)
			{
				_backgroundContainer.removeChild (_background[i]);
				_background[i] = null;
			}
			
			if (_background[i] == null)
			{
				_backgroundIndex[i] = backgroundIndex[i];
				_background[i] = CreateMovieClip (PathToSWF("LocationScreen.swf"), "Background_" + (backgroundIndex[i] + 1));
				_backgroundContainer.addChild (_background[i]);
			}
		}
		
		if (_background[1] != null)
		{
			float alpha = 1 - Mathf.Abs (_GetDistToCenter (backgroundIndex[1]) / _spaceX);
			Color colorTransform = _background[1].colorTransform;
			colorTransform.a = alpha;
			_background[1].colorTransform = colorTransform;
		}
	}
	
	private int[] _GetBackgroundIndex ()
	{
		int[] ret = new int[2];
		ret[0] = Mathf.Clamp (_GetNear (), 0, _infoLocation.Count - 1);
		ret[1] = Mathf.Clamp (_GetSecondNear (), 0, _infoLocation.Count - 1);
		if (ret[0] > ret[1])
		{
			int last = ret[0];
			ret[0] = ret[1];
			ret[1] = last;
		}
		return ret;
	}
	
	private void _HideMessageAll ()
	{
		for (int i = 0; i < _infoLocation.Count; i++) if (_infoLocation[i].state == "message") _SetInformerState (_infoLocation[i], "messageHide");
	}
	
	/// <summary>
	/// Sets every card to normal and marks each location animated, so _Anim_Update will not replay
	/// an open animation, then saves once.
	/// </summary>
	private void _UnlockLevelsAll ()
	{
		for (int i = 0; i < _infoLocation.Count; i++)
		{
			if (_infoLocation[i].state != "normal") _SetInformerState (_infoLocation[i], "normal");
			app.SetLocationAnimated ((uint)(i + 1), true);
			_infoLocation[i].isBlock = false;
			_infoLocation[i].isAnim = true;
		}
		app.SaveLevels ();
	}

// ===================
	private void _Event_BackButton (MButton m, MouseEvent e) { gui.state = "MainScreen"; }
	/// <summary>
	/// Opens the purchase only if ads are not already removed, closing card messages first.
	/// </summary>
	private void _Event_RemoveADSButton (MButton m, MouseEvent e)
	{
		if (! app.isAdsRemoved) 
		{
			_HideMessageAll ();
			new MessageBuyIAP ("remove_ads");
		}
	}
	private void _Event_UnlockButton (MButton m, MouseEvent e)
	{
		if (! app.IsAllUnlock ())
		{
			_HideMessageAll ();
			new MessageBuyIAP ("quick_unlock");
		}
	}
	
	/// <summary>
	/// After any successful purchase, the buttons are repositioned so remove-ads closes the gap
	/// left by a hidden unlock button.
	/// </summary>
	public override void SendMess (Message mess)
	{
		// BUY
		MessageBuySuccessIAP buy = mess as MessageBuySuccessIAP;
		if (buy != null)
		{
			switch (buy.item)
			{
			case "quick_unlock":
				
				_UnlockLevelsAll ();
				GetElement ("unlockButton").mc.visible = false;
				break;
				
			case "remove_ads":
				
				MButton m = GetElement ("removeADSButton") as MButton;
				if (m != null) m.mc.visible = false;
				break;
			
			}
			
			LocationScreen.__Configure_UNLOCKALL_REMOVEADS (this, GetElement ("unlockButton").mc, 
				GetElement ("removeADSButton").mc, ALIGNMENT);
		}
	}
	
	/// <summary>
	/// On entry, the container jumps straight to the stored selection without easing, and the title
	/// is forced to refresh. On exit, messages are hidden and voice playback stops.
	/// </summary>
	public override void ChangeMenuEvent (string state)
	{
		if (isNowMyState) 
		{
			_selectIndex = locationIndex;
			_infoContainer.x = -(_selectIndex * _spaceX);
			_indexDescript = -1;
			LocationScreen.__Configure_UNLOCKALL_REMOVEADS (this, GetElement ("unlockButton").mc, GetElement ("removeADSButton").mc, ALIGNMENT);
		}
		else
		{
			_HideMessageAll ();
			StopVoice ();
		}
	}
	
}
