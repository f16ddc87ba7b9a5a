/*
 * A drinkable pickup. While an object tagged Fox stays in its trigger and that fox's catch
 * animation has finished, it spawns sparkle and smoke effects and plays an optional drink sound.
 * It then creates temperature and score messages, disables its collider and destroys itself.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Temperature Item")]

[Serializable]
public class TemperatureItem : MonoBehaviour {
	[Serializable]
	public class Sounds {
		public AudioClip drink;
	}
	
    // user data
	public Sounds sounds;
	public float temperature;
	
	
	public virtual void Awake() {
		_thisCollider = collider;
		_scoreItem = GetComponent<ScoreItem>();
	}
	
	void _ProduceSparkle() {
		// Effects appear at the collider's bounds center with a random z rotation from 0 to 359,
		// because the integer overload of Range excludes 360.
		var particlePosition = _thisCollider.bounds.center;
								 
		if(_scoreItem.sparkle != null) 
			PathologicalGames.PoolManager.Pools["Particles"].Spawn(
				_scoreItem.sparkle,
				particlePosition,
				Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))
			);
		if(_scoreItem.smoke != null) 
			PathologicalGames.PoolManager.Pools["Particles"].Spawn(
				_scoreItem.smoke,
				particlePosition,
				Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))
			);
	}
	
	public virtual void OnTriggerStay(Collider c) {
		var foxGameObject = c.gameObject;

		if(foxGameObject.tag == "Fox") {
			var foxAI = foxGameObject.GetComponent<FoxAI>();
			
			// OnTriggerStay repeats every physics step. The pickup therefore waits while the fox
			// stays inside and fires only once IsCatchAnimComplete returns true.
			if(foxAI != null && foxAI.IsCatchAnimComplete()) {
				_ProduceSparkle();
				
				if(sounds.drink != null)
					Managers.GetSound().PlayAudioAtPoint(
						SoundType.Sfx,
						sounds.drink,
						_thisCollider.bounds.center
					);
				
				new MessageOnTemperature(temperature);
				new MessageOnScore(transform.position, _scoreItem.score);
				
				_thisCollider.enabled = false;	// drunk once, though a frame may hold more physics steps
				DestroyObject(gameObject);
			}
		}
	}

    private ScoreItem _scoreItem;
    private Collider _thisCollider;
}
