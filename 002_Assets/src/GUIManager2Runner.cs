/*
 * A GUI manager that caches the main camera in Awake and preloads a shared number-font SWF. It
 * passes language changes and messages on to each page in _pages.
 */
using UnityEngine;
using pumpkin.events;
using pumpkin.swf;

[System.Serializable]
public class GUIManager2Runner : BaseGUIManagerRunner {
	
	private Camera _camera;
	
	protected override void Awake() {
		base.Awake();
		_camera = Camera.main;
		MovieClipPlayer.preloadSWF(PathToSWF("Shared_Font_Number.swf"));
	}
	
	public override void SetLanguage(string name) {
		// Reloads the fonts from the SWF folder using the localized "family" value before any page
		// updates its text.
		FontManager.LoadFile(BaseGUIManagerRunner.PATH_TO_SWF, Localization.Get("family"));
		for (int i = 0; i < _pages.Count; i++) _pages[i].SetLanguage(name);
	}
	
	public static string PathToSWF(string name) {
		return BaseGUIManagerRunner.PATH_TO_SWF + name;
	}
	
	public override void _SendMsgPage(Message msg) {
		for (int i = 0; i < _pages.Count; i++) _pages[i].SendMess(msg);
	}
	
	public override void _OnScorePrey(MessageOnScorePrey msg) {
		_SendMsgPage(msg);
	}
	
	public override Camera mainCamera {
		get {return _camera;}
	}
}
