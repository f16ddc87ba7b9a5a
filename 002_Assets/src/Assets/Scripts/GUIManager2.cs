/*
 * Game-specific GUI manager built on BaseGUIManager. Awake caches the managers and the main
 * camera. Start loads fonts for the current language, then either picks the first menu screen or
 * enters the game screen and shows tutorial tips. Most message handlers forward to every page
 * through _SendMsgPage, and the purchase handlers toggle isBlock around a native progress dialog.
 * Tap, double-tap and drag gestures, subscribed in OnEnable, keep the main finger position in
 * screen and world space; the radius helpers scale with the camera's orthographic size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using pumpkin.events;
using pumpkin.text;
using pumpkin.display;
using pumpkin.swf;

[System.Serializable]
public class GUIManager2 : BaseGUIManager {
	
	/// <summary>
	/// Base radius at orthographic size 5. GetZoomedMainFingerZoneRadius scales it linearly, so 1.5
	/// becomes 3 at size 10.
	/// </summary>
	[System.NonSerialized]
	public static float mainFingerZoneRadius = 1.5f;
	[System.NonSerialized]
	public static float mainFingerTargetRadius = 1f;
	
	[HideInInspector]
	public Vector2 mainFingerPosition;
	[HideInInspector]
	public Vector3 mainFingerWorldPosition;
	
	public Sounds sounds;
	
	public Video	introVideo;
	
	[NonSerialized]
	public static bool isSplashesLoaded = false;
	
    private Camera _camera;
	
	[Serializable]
	public class Sounds {
		public AudioClip menuMusic;
	}
	
	[Serializable]
	public class Video {
		public string  name;
		public int     duration;
	    [HideInInspector]
	    public VideoScreen controller;
	}
	
	/// <summary>
	/// Replaces a bracketed marker such as "[EMBED(icon)]" in the localized text with filler
	/// glyphs, then places the parent's child clip named inside the parentheses over them.
	/// Splitting "EMBED(icon)" on '(' and ')' gives "EMBED" and "icon". Text lacking either bracket
	/// is set verbatim without FontManager.Set.
	/// </summary>
	public static void MakeInsertText (pumpkin.text.TextField tf, string key, string font) {
		string text=Localization.Get(key);
		int start=text.IndexOf("[");
		int end=text.IndexOf("]");
			
		if(start!=-1 && end!=-1) {
			FontManager.Set(tf, key, font);
			string paramText=text.Substring(start+1, end-start-1);
			
			// Spaces are stripped before finding '[', so count indexes the glyph just before the
			// marker in a sequence without spaces. The drawOPs lookups below use the same
			// indexing.
			string text2=text.Replace(" ", string.Empty);
			string[] parts=paramText.Split("()".ToCharArray());
			
			int count=text2.IndexOf("[")-1;
			// The text's first character serves as the filler glyph, so its width sets how many
			// fillers fit. The width is shrunk for cn and jp.
			float width=tf.getGlyph(text[0]).charWidth;

			if(parts.Length>=2) {
				string type=parts[0];
				if(type=="EMBED") {
					if(Localization.IsActiveLanguage("cn")) 		width*=0.65f;
					else if(Localization.IsActiveLanguage("jp"))	width*=0.77f;
					
					MovieClip dObj=(MovieClip)tf.parent.getChildByName(parts[1]);
						// For example, a clip 40 wide and a glyph 10 wide gives 4 fillers.
						int tCount=(int)Mathf.Floor(dObj.width/width);
				       	Rect rect1=new Rect();
				       	Rect rect2=new Rect();

			      		string newText=string.Empty;
						newText+=" ";
						for(int i=0; i<tCount; i++) newText+=(text[0]);
						string text3=text.Remove(start, end-start+1).Insert(start, newText);  
						tf.text=text3;

						// The second child's draw ops are the glyph quads. The fillers at count+1
						// onward are made transparent so only the clip shows, and each index is
						// bounds-checked against drawOPs.Count.
						if(tf.numChildren>=2) {
							pumpkin.display.Graphics graphics=((pumpkin.display.Sprite)tf.getChildAt(1)).graphics;

							if(Localization.IsActiveLanguage("jp")) count--;
				      		
							for(int i=0; i<tCount; i++) if(i+count+1 < graphics.drawOPs.Count) 
																		graphics.drawOPs[i+count+1].color=new Color32(0, 0, 0, 0);
							
							// rect1 is the glyph before the gap. If that index is out of range,
							// rect1 becomes an empty rect at the origin.
							if(count < graphics.drawOPs.Count)
									rect1=new Rect(graphics.drawOPs[count].x, graphics.drawOPs[count].y, graphics.drawOPs[count].width, graphics.drawOPs[count].height);
							else							rect1=new Rect(0, 0, 0, 0);
							int index=count+1+tCount;
							if(index < graphics.drawOPs.Count)
									rect2=new Rect(graphics.drawOPs[index].x, graphics.drawOPs[index].y, graphics.drawOPs[index].width, graphics.drawOPs[index].height);
							else							rect2=rect1;
						};
						
						// Subtracting the clip's left bound puts its visible left edge, not its
						// origin, 7 units after rect1's right edge. Its y is the glyph's vertical
						// middle.
						float w=-dObj.getBounds(dObj).left;
						dObj.x=tf.x+rect1.x+(rect1.width)+w+7;
						dObj.y=tf.y+rect1.y+rect1.height/2;
				}
			}
		} else tf.text=text;
	}
	
	/// <summary>
	/// Only the menu gets a VideoScreen for the intro video. The shared number-font SWF is
	/// preloaded in both modes.
	/// </summary>
	protected override  void  Awake (){
		base.Awake ();
		
		if(typeGuiInit==TypeActGui.MENU) {
			introVideo.controller=gameObject.AddComponent<VideoScreen>();
		};
		
		_appManager=Managers.GetApp();
		_achiManager=Managers.GetAchi();
		_levelManager=Managers.GetLevel();
		
		_camera=Camera.main;
		
		MovieClipPlayer.preloadSWF(PathToSWF("Shared_Font_Number.swf"));
	}
	
	/// <summary>
	/// Language fonts load before base.Start runs. The menu defers screen choice to _SelectedState
	/// through GapCall; the game enters GameScreen and shows the level's tips.
	/// </summary>
	protected override void  Start(){
		_appManager=Managers.GetApp();
		_achiManager=Managers.GetAchi();
		_levelManager=Managers.GetLevel();
		
		SetLanguage(_appManager.GetLanguage());
		base.Start();
		
		if(typeGuiInit==TypeActGui.MENU) {
			GapCall(_SelectedState);
		} else if(typeGuiInit==TypeActGui.GAME){
			state = "GameScreen";
			
			TutorialActivate(false);
		}
	}
	
	public override bool IsTutorialActivate(bool useHideTutorial) {
		return  TutorialActivate(useHideTutorial, false);
	}
	
	public override void TutorialActivate(bool useHideTutorial) {
		TutorialActivate(useHideTutorial, true);
	}
	
	/// <summary>
	/// Tip keys start with a digit from 0 to 2, and the outer loop shows tips in that order. Keys
	/// with other first characters are never shown. A one-character key always shows. Longer keys
	/// carry flags: H is skipped unless useHideTutorial is set, and T, J or A must match the
	/// control scheme. For example, "1TH" shows in the second pass on touchscreen only with
	/// useHideTutorial. With isActivate false nothing is shown; the method only reports whether a
	/// tip would be.
	/// </summary>
	public override bool TutorialActivate(bool useHideTutorial, bool isActivate) {
	    Control control=_appManager.GetControl();
	    Dictionary<string, LevelInfoStructTi> tutorialDict=_appManager.GetTipsForThisLevel();
	
	    bool isTutorialSpawn=false;
		for(int j=0; j<3; j++) {
		    foreach(KeyValuePair<string, LevelInfoStructTi> data in tutorialDict) {
		      int result;
		      if(int.TryParse(data.Key[0].ToString(), out result)) {
		        if(j==result) {
		          Labels.TutorialData tutorial=Labels.tutorialData[data.Value.tips];	
		                  	
		          if(data.Key.Length==1) {
		            if (isActivate)
			            new MessageOnTutorial(tutorial.body, tutorial.head, this._GetSoundFromStringAssistant(tutorial.sound));
		            isTutorialSpawn=true;
		          } else {
		          	if (!useHideTutorial && data.Key.IndexOf("H")!=-1) continue;
		            bool tapFlag=data.Key.IndexOf("T")!=-1;
		            bool joyFlag=data.Key.IndexOf("J")!=-1;
		            bool accFlag=data.Key.IndexOf("A")!=-1;
		            if((tapFlag && control==Control.Touchscreen)||
		               	(joyFlag && control==Control.Joystick)||
		                (accFlag && control==Control.Accelerometer)) {
		               if (isActivate)
		            			new MessageOnTutorial(tutorial.body, tutorial.head, this._GetSoundFromStringAssistant(tutorial.sound));
		               isTutorialSpawn=true;
		            }
		          }
		              
		        }
		      }
		    }
		}
		return isTutorialSpawn;
	}
	
	/// <summary>
	/// Maps each sound name to a clip, one per entry. A null array returns null.
	/// </summary>
	private AudioClip[] _GetSoundFromStringAssistant(string[] str) {
		if(str==null) return null;
		
		AudioClip[] audioClipArray=new AudioClip[str.Length];
		
		for(int i=0; i<audioClipArray.Length; i++) 
				audioClipArray[i]=Managers.GetSound().GetAudio(str[i], true);
			
		return audioClipArray;
	}
	
	public static string PathToSWF(string name) {
		return PATH_TO_SWF+name;
	}
	
	/// <summary>
	/// Credits are shown once after the last level, and the flag is cleared. Main screen is shown
	/// when no location was loaded before. Otherwise the 1-based location number becomes a 0-based
	/// index, and the screen is the location list if that location is locked, or else its level
	/// list.
	/// </summary>
	private void _SelectedState(object obj) {
		if(AppManager.isTheLastLeveLComplete) {
			AppManager.isTheLastLeveLComplete=false;
			SetStateImmediatly("CreditsScreen");
		} else if(_appManager.beforeLoadLocationNum==0)
			SetStateImmediatly("MainScreen");
		else {
			LocationScreen.locationIndex=(int)_appManager.beforeLoadLocationNum-1;
			if(_appManager.IsLockLocation(_appManager.beforeLoadLocationNum))
				SetStateImmediatly("LocationScreen");
			else
				SetStateImmediatly("LevelScreen");
		}
	}
	
	/// <summary>
	/// True once location 1, level 2 is unlocked.
	/// </summary>
	public override bool isCompleteFirstLevel {	get { return !_appManager.IsLockLevel(1,2); } }
	
	public override void _SendMsgPage(Message msg) {
	   	for(int i=0; i<this._pages.Count; i++)
					this._pages[i].SendMess(msg);
	}
	
	public override void _SendPage(string str) {
	   	for(int i=0; i<this._pages.Count; i++) 
					this._pages[i].Send(str);
	}
	
	public override void _ChangeMenu(MessageChangeMenu msg) {
		base._ChangeMenu(msg);
		// The swish plays only after late loading, not on the initial menu change.
		if(this.IsLateLoaded())	PlaySoundSfx("Sounds/sfx/effects/swish1_wav");
	}
	
	/// <summary>
	/// Acts only if an app exists and is not already paused. It calls ExploreGame and notifies the
	/// pages.
	/// </summary>
	public override void OnApplicationPause() {
		if(BaseGUIManager.GetApp()!=null && !BaseGUIManager.GetApp().isPause) {
			BaseGUIManager.GetApp().ExploreGame();
			_SendPage("OnApplicationPause");
			
			D.Log("[GUIManager] Forcing game pause on exit while playing level.");
		}
	}

	public override void _OnScorePrey(MessageOnScorePrey msg) {
		_SendMsgPage(msg);
	}
	
	public override void _OnScore(MessageOnScore msg) {
		_SendMsgPage(msg);
	}
	
	public override void _OnAchievement(MessageOnAchievement msg) {
		_SendMsgPage(msg);
	}
	
	public override void _OnLevelSuccess(MessageOnLevelSuccess msg) {
		_SendMsgPage(msg);
	}
	
	public override void _OnLevelFail(MessageOnLevelFail msg) {
		_SendMsgPage(msg);
	}
	
	public override void _OnDiePrey(MessageOnDiePrey msg) {
		_SendMsgPage(msg);
	}
	
	public override void _OnTutorial(MessageOnTutorial msg) {
		_SendMsgPage(msg);
	}
	
	public override void SetLanguage(string name) {
		FontManager.LoadFile(PATH_TO_SWF, Localization.Get("family"));
	   	for(int i=0; i<this._pages.Count; i++) 
					this._pages[i].SetLanguage(name);
	}
	
	/// <summary>
	/// isBlock stays true while the store dialog is shown. Each success, cancel or fail handler
	/// clears it and hides the dialog, and only purchase success is forwarded to the pages.
	/// </summary>
	public override void _BuyIAP(MessageBuyIAP msg) {
    	isBlock=true;
    	EtceteraPlugin.ShowProgressDialog(Localization.Get("communicatingWithAppStore", "Google Play"));
    }
    
    public override void _BuySuccessIAP(MessageBuySuccessIAP msg) {
    	isBlock=false;
    	EtceteraPlugin.HideProgressDialog();
    	_SendMsgPage(msg);
    }
    
    public override void _BuyCanceledIAP(MessageBuyCanceledIAP msg) {
    	isBlock=false;
    	EtceteraPlugin.HideProgressDialog();
    }
    
    public override void _BuyFailedIAP(MessageBuyFailedIAP msg) {
    	isBlock=false;
    	EtceteraPlugin.HideProgressDialog();
		EtceteraPlugin.ShowAlert (string.Empty, Localization.Get("purchaseFailed", "Google Play"), Localization.Get("ok"));
    }
    
    public override void _OnRestoreIAP(MessageOnRestoreIAP msg) {
    	isBlock=true;
    	EtceteraPlugin.ShowProgressDialog(Localization.Get("communicatingWithAppStore", "Google Play"));
    }
    
    public override void _OnRestoreSuccessIAP(MessageOnRestoreSuccessIAP msg) {
    	isBlock=false;
    	EtceteraPlugin.HideProgressDialog();
		EtceteraPlugin.ShowAlert (string.Empty, Localization.Get("purchasesRestored"), Localization.Get("ok"));
    }
    
    public override void _OnRestoreFailedIAP(MessageOnRestoreFailedIAP msg) {
    	isBlock=false;
    	EtceteraPlugin.HideProgressDialog();
    	EtceteraPlugin.ShowAlert (string.Empty, Localization.Get("noPurchasesToRestore"), Localization.Get("ok"));
    }
	
	/// <summary>
	/// Each += here has a matching -= in OnDisable, which prevents duplicate handlers after
	/// re-enabling.
	/// </summary>
	public override void OnEnable() {
		Managers.GetApp().customTapGesture.OnGesture += OnTap;
		Managers.GetApp().customDoubleTapGesture.OnGesture += OnDoubleTap;
		Managers.GetApp().customDragGesture.OnGesture += OnDrag;
	}
	
	public override void OnDisable() {
		Managers.GetApp().customTapGesture.OnGesture -= OnTap;
		Managers.GetApp().customDoubleTapGesture.OnGesture -= OnDoubleTap;
		Managers.GetApp().customDragGesture.OnGesture -= OnDrag;
	}
	
	private void OnTap(TapGesture gesture) {
		this.SyncMainFingerWithPosition (gesture.Position);
	}
	private void OnDoubleTap(TapGesture gesture) {
		this.SyncMainFingerWithPosition (gesture.Position);
	}
	
	/// <summary>
	/// Only updates while the first finger is actually moving.
	/// </summary>
	private void OnDrag(DragGesture gesture) {
		if (gesture.Phase == ContinuousGesturePhase.Updated && gesture.Fingers[0].IsMoving){
			this.SyncMainFingerWithPosition(gesture.Position);
		}
	}
	
	/// <summary>
	/// Only in game mode, and only while isMtpActive. Touches inside a square of side
	/// Screen.width/10 at x 0, y Screen.height minus that side are ignored; at 1280x720 that is x
	/// 0–128, y 592–720. The world point is taken at depth 50.
	/// </summary>
	private void SyncMainFingerWithPosition(Vector2 position) {
		if (typeGuiInit!=TypeActGui.GAME) return;
		if(new Rect(0, Screen.height-Screen.width/10, Screen.width/10, Screen.width/10).Contains(position))
				return;
		if (Managers.GetApp().isMtpActive){
			mainFingerPosition = position;
			mainFingerWorldPosition = _camera.ScreenToWorldPoint (new Vector3(position.x, position.y, 50));
		}
	}
	
	/// <summary>
	/// The inverse of SyncMainFingerWithPosition: the screen position is derived from the world
	/// point.
	/// </summary>
	public override void SyncMainFingerWithWorldPosition(Vector3 position) {
		mainFingerWorldPosition = position;
		mainFingerPosition = _camera.WorldToScreenPoint(position);
	}
	
	public override float GetZoomedMainFingerZoneRadius() {
		return mainFingerZoneRadius / 5 * _camera.orthographicSize;
	}
	
	public override float GetZoomedMainFingerTargetRadius() {
		return mainFingerTargetRadius / 5 * _camera.orthographicSize;
	}
	
	/// <summary>
	/// Casts the base class singleton, so it is valid only when the active manager is a
	/// GUIManager2.
	/// </summary>
	public static GUIManager2 GetGUI() {
		return (GUIManager2)_inst;
	}
	
	public override Camera mainCamera {get {return _camera;}}
}
