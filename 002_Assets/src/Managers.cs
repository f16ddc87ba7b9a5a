/*
 * Holds static references to the application, level, GUI, sound and achievement managers and the
 * assistant, filled in once Awake runs. In singleton mode the first instance survives scene loads
 * and any later copy destroys its own GameObject before touching the references. The app,
 * achievement and sound managers are instantiated from resources by name, the level and GUI
 * managers come from this same GameObject, and the assistant is looked up by the name
 * "_Assistant".
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Black Fox/Managers/Managers")]
public class Managers : MonoBehaviour {
	
	public bool singletonMode = true;
	
	[System.NonSerialized]
	public static Managers instance;
	
	[System.NonSerialized]
	static AppManager appManager;
	[System.NonSerialized]
	static LevelManager levelManager;
	[System.NonSerialized]
	static GUIManager2 guiManager;
	[System.NonSerialized]
	static SoundManager2 soundManager;
	[System.NonSerialized]
	static AchiManager achiManager;
	[System.NonSerialized]
	static Assistant assistant;
	
	public static AppManager GetApp() {
		return appManager;
	}
	public static LevelManager GetLevel() {
		return levelManager;
	}
	public static GUIManager2 GetGUI() {
		return guiManager;
	}
	public static SoundManager2 GetSound() {
		return soundManager;
	}
	public static AchiManager GetAchi() {
		return achiManager;
	}
	public static Assistant GetAss() {
		return assistant;
	}
	
	public virtual void Awake() {
		if (singletonMode) {
			if (instance == null) {
				instance = this;
			}
			else {
				Destroy(gameObject);
				// Returning here keeps the static references pointing at the surviving instance's
				// managers.
				return;
			}
			DontDestroyOnLoad(gameObject);
		}
		else {
			// Without singleton mode each instance overwrites the references and spawns its own
			// resource managers.
			instance = this;
		}
		
		appManager = Helpers.InstantiateFromResources("_AppManager").GetComponent<AppManager>();
		achiManager = Helpers.InstantiateFromResources("_AchiManager").GetComponent<AchiManager>();
		soundManager = Helpers.InstantiateFromResources("_SoundManager").GetComponent<SoundManager2>();
		levelManager = GetComponent(typeof(LevelManager)) as LevelManager;
		guiManager = GetComponent(typeof(GUIManager2)) as GUIManager2;
		
		var go = GameObject.Find("_Assistant");
		// If no "_Assistant" object exists, the previous assistant reference is left unchanged.
		if (go != null) {
			assistant = go.GetComponent<Assistant>();
		}
	}
	public virtual void Main() {}
	
}
