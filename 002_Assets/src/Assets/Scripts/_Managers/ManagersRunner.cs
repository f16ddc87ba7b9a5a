/*
 * Holds static references to the game's manager components so that other scripts reach them
 * through the static getters without searching the scene. Awake fills these references: it
 * instantiates the sound manager from resources, finds the camera handler on a named scene object,
 * and reads the app, GUI and level managers from this same GameObject.
 */
using UnityEngine;
using System;

[Serializable]
public class ManagersRunner : MonoBehaviour{

	public bool singletonMode = true;

	[NonSerialized]
	public static ManagersRunner instance;

	[NonSerialized]
	private static AppManagerRunner appManager;
	[NonSerialized]
	private static CameraHandlerRunner cameraHandler;
	[NonSerialized]
	private static SoundManager2 soundManager;
	[NonSerialized]
	private static GUIManager2Runner guiManager;
	[NonSerialized]
	private static LevelManagerRunner levelManager;
	[NonSerialized]
	private static AchiManager achiManager;

	public static AppManagerRunner GetApp(){ return appManager;}
	public static CameraHandlerRunner GetCamera(){ return cameraHandler;}
	public static SoundManager2 GetSound(){ return soundManager;}
	public static GUIManager2Runner GetGUI(){ return guiManager;}
	public static LevelManagerRunner GetLevel(){ return levelManager;}
	public static AchiManager GetAchi(){ return achiManager;}

	public virtual void Awake(){
		if(this.singletonMode){
			if (instance == null) {
				instance = this;
			} else {
				// In singleton mode a second runner destroys its own GameObject and returns before
				// touching the static fields, so the first runner's managers stay in use.
				Destroy (this.gameObject);
				return;
			}

			DontDestroyOnLoad (this.gameObject);
		}
		else instance = this;

		soundManager = Helpers.InstantiateFromResources("_SoundManager").GetComponent<SoundManager2>();

		// инстанс игровой камеры
		cameraHandler  = GameObject.Find("_MainCameraRunner").GetComponent<CameraHandlerRunner>();

		// остальное ищем
		appManager = GetComponent<AppManagerRunner> ();
		guiManager = GetComponent<GUIManager2Runner> ();
		levelManager = GetComponent<LevelManagerRunner> ();
	}
}
