// The scenes and prefabs that Unity's editor would hold: plain GameObjects with the project's
// components and the Inspector values their jobs need. The host registers them by name.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The runner scene's name; RegisterRunner registers BuildRunner under it.
	/// </summary>
	public const string RUNNER = "Runner";

	public static void Register()
	{
		Host.RegisterScene("start", () => New("EmptyManager", typeof(EmptyManager)));
		// The menu scene gets the same managers as a level, but in MENU mode with no LevelManager,
		// and opens with these pages.
		Host.RegisterScene("Menu_Screen", () => Managers(TypeActGui.MENU, "MainScreen", "WelcomeScreen", "LocationScreen", "LevelScreen", "SettingScreen", "SettingControlScreen", "CreditsScreen"));
		RegisterPrefabs();
		RegisterRunner();
		RegisterLevels();
		RegisterCreatures();
	}

	static void RegisterPrefabs()
	{
		Host.RegisterPrefab("_AppManager", () => New("_AppManager", typeof(AppManager)));
		Host.RegisterPrefab("_AchiManager", () => New("_AchiManager", typeof(AchiManager)));
		Host.RegisterPrefab("AudioObject", () => New("AudioObject", typeof(AudioSource)));
		Host.RegisterPrefab("_SoundManager", () => {
			var go = New("_SoundManager", typeof(SoundManager2));
			var sound = go.GetComponent<SoundManager2>();
			sound.volume = new SoundManager2.Volume();
			sound.mute = new SoundManager2.Mute();
			// Loaded when the factory runs, so SoundManager2 gets the "AudioObject" prefab's
			// transform.
			sound.audioObjectPrefab = ((GameObject)Resources.Load("AudioObject")).transform;
			// The root that the Assistant's relative lines, such as "voice/time10", sit under.
			sound.pathAudio = "Sounds/";
			return go;
		});
		Host.RegisterPrefab("CustomGestures", () => {
			var go = New("CustomGestures");
			Child(go, "Swipe", typeof(SwipeRecognizer));
			Child(go, "Tap", typeof(TapRecognizer));
			// Only DoubleTap is changed, to need 2 taps; the other recognizers keep their
			// defaults.
			Child(go, "DoubleTap", typeof(TapRecognizer)).GetComponent<TapRecognizer>().RequiredTaps = 2;
			Child(go, "Drag", typeof(DragRecognizer));
			return go;
		});
		Host.RegisterPrefab("GUI/_CameraGUI", () => {
			return New("_CameraGUI", typeof(Camera), typeof(MovieClipOverlayCameraBehaviour));
		});
	}

	// The "_Managers" object of a scene, with the GUI manager in the given mode and its pages.
	static GameObject Managers(TypeActGui mode, params string[] pages)
	{
		// Made before "_Managers" and tagged so that LevelCamera can find it with FindWithTag.
		New("Main Camera", typeof(Camera)).tag = "MainCamera";
		var go = New("_Managers", typeof(Managers));
		go.GetComponent<Managers>().singletonMode = false;	// each scene has its own managers
		// Only GAME mode gets a LevelManager, which LevelManagers then fetches with GetComponent
		// and fills in.
		if (mode == TypeActGui.GAME) go.AddComponent<LevelManager>();
		var gui = go.AddComponent<GUIManager2>();
		gui.cameraGUI = (GameObject)Resources.Load("GUI/_CameraGUI");
		gui.typeGuiInit = mode;
		gui.initPage = new List<string>(pages);
		gui.initLoadingPage = "LoadingScreen";
		gui.timeShowZenmeNix = 1f;
		gui.timeForHideZenmeNix = 0.5f;
		gui.sounds = new GUIManager2.Sounds();
		gui.sounds.menuMusic = (AudioClip)Resources.Load("Sounds/music/menu_theme", typeof(AudioClip));
		return go;
	}

	/// <summary>
	/// Components are added in the order given; with none, the result is an empty GameObject.
	/// </summary>
	static GameObject New(string name, params Type[] components)
	{
		var go = new GameObject(name);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var go = New(name, components);
		// Setting transform.parent keeps the world position, so a child made at the origin stays
		// there until the caller sets localPosition or moves the parent, as Fox does.
		go.transform.parent = parent.transform;
		return go;
	}
}
