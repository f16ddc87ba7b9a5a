/*
 * Cycles every location switcher through its locations on a repeating timer. It also keeps the
 * score and saves the best score to PlayerPrefs.
 */
using UnityEngine;

[System.Serializable]
public class LevelManagerRunner : MonoBehaviour {
	
	public float timeToNextLocation;
	public float timeToChangeLocation;
	
	public int activeLocation;
	public int score;
	public int bestScore;
	
	private LocationSwitchRunner[] _locationSwitchRunner;
	
	void Awake() {
		bestScore = PlayerPrefs.GetInt("Locations"+"/GameRunner/bestScore", 0);
	}
	
	void Start() {
		_locationSwitchRunner = (LocationSwitchRunner[])FindObjectsOfType(typeof(LocationSwitchRunner));
		
		Invoke("_StartChangeLocation", timeToNextLocation);
		SetActiveLocation(activeLocation);
		
		Messenger.instance.Listen("hunt", this);
	}
	
	void _StartChangeLocation() {
		// Wraps the index using the first switcher's location count, so with 3 locations index 2
		// becomes 0. This needs at least one switcher in the scene.
		activeLocation = ++activeLocation % _locationSwitchRunner[0].GetLocationCount();
		SetActiveLocation(activeLocation);
		
		Invoke("_StartChangeLocation", timeToNextLocation);
	}
	
	
	void SetActiveLocation(int index) {
		for (int i = 0; i < _locationSwitchRunner.Length; i++) _locationSwitchRunner[i].SetActiveLocation(index);
	}
	void Update() {
		
	}
	
	public virtual void _OnScorePrey(MessageOnScorePrey msg) {
		// The sum is truncated to an int.
		score = (int)(score + msg.score);
		bestScore = Mathf.Max(score, bestScore);
		// The best score is saved on every scoring event, not only when it changes.
		PlayerPrefs.SetInt("Locations"+"/GameRunner/bestScore", bestScore);
	}
}
