/*
 * Picks the language at startup, from the saved preference or else the system language. The
 * localization tables are loaded only once per run, guarded by a static flag on AppManager. The
 * language is applied in Start, after every Awake has run, so the sound and GUI managers exist to
 * receive it. The class also pauses and resumes through Time.timeScale and reloads scenes
 * asynchronously.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AppManagerRunner : MonoBehaviour {
	
	private string _language;
	
	void Awake() {
		_language = PlayerPrefs.GetString("Language");
		if (string.IsNullOrEmpty(_language)) {
			_language = Application.systemLanguage.ToString();
		}
		if (!AppManager._isLocalizationLoaded) {
			Localization.LoadAll("Localization");
			AppManager._isLocalizationLoaded = true;
		}
	}
	void Start() {
		SetLanguage(_language);
	}
	
	public virtual void SetLanguage(string name) {
		Localization.activeLanguageName = name;
		// If the language name reads back null or empty, "en" is used, and that name is both
		// cached and saved to PlayerPrefs.
		if (string.IsNullOrEmpty(Localization.activeLanguageName)) Localization.activeLanguageName = "en"; //default language
		_language = Localization.activeLanguageName;

		PlayerPrefs.SetString("Language", _language);


		ManagersRunner.GetSound().pathAudio = Localization.Get("pathAudio");
		ManagersRunner.GetGUI().SetLanguage(_language);

	}
	
	public virtual string GetLanguage() {
		return _language;
	}
	
	public virtual void PauseGame() {
		// Pausing sets timeScale to 0, which is exactly the condition isPause tests.
		System.GC.Collect();
		Time.timeScale = 0;
	}
	public virtual void PlayGame() {
		Time.timeScale = 1;
	}
	
	public virtual bool isPlay {get {return !isPause;}}
	public virtual bool isPause {
		get {
			return Time.timeScale == 0;
		}
	}
	
	public virtual void RestartScene() {
		_LoadScene(Application.loadedLevelName);
	}
	public virtual void LoadScene(string levelName) {
		_LoadScene(levelName);
	}
	private void _LoadScene(string levelName) {
		// A level that cannot be streamed is only logged, and no unload or load happens.
		if (Application.CanStreamedLevelBeLoaded(levelName)) {
			Resources.UnloadUnusedAssets();
			StartCoroutine(LoadIt(levelName));
		}
		else Debug.Log("Can't load level");
	}
	public virtual System.Collections.IEnumerator LoadIt(string levelName) {
		AsyncOperation async = Application.LoadLevelAsync(levelName);
		yield return async;
	}
	
	
}
