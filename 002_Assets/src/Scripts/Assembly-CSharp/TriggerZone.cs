/*
 * A chain of one-shot score zones. When an object tagged Fox enters, the zone creates an enter
 * message carrying its score, plays the score sound and spawns effects. It then deactivates itself
 * and its children and activates nextTrigger if one is assigned, so the zones fire in sequence.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/TriggerZone")]

[Serializable]
public class TriggerZone : MonoBehaviour {
	[Serializable]
	public class Sounds {
		public AudioClip score;
	}
	
	public Sounds sounds;
	public GameObject nextTrigger;
	
	GameObject thisGameObject;
	Collider thisCollider;
	ScoreItem scoreItem;
	
	public virtual void Awake() {
		thisGameObject = gameObject;
		thisCollider = collider;
		scoreItem = GetComponent<ScoreItem>();
	}
		
	void ProduceSparkle() {
		var particlePosition = thisCollider.bounds.center;
								 
		// Unassigned effect prefabs test false and are skipped.
		if(scoreItem.sparkle)
			PathologicalGames.PoolManager.Pools["Particles"].Spawn(
				scoreItem.sparkle,
				particlePosition,
				Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))
			);
		if(scoreItem.smoke)
			PathologicalGames.PoolManager.Pools["Particles"].Spawn(
				scoreItem.smoke,
				particlePosition,
				Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360))
			);
	}
	
	public virtual void OnTriggerEnter(Collider collider) {
		var foxGameObject = collider.gameObject;

		if(foxGameObject.tag == "Fox") {
			new MessageOnTriggerZoneEnter(foxGameObject, scoreItem.score);
			
			Managers.GetSound().PlayAudioAtPoint(
				SoundType.Sfx,
				sounds.score,
				false,
				true,
				thisCollider.bounds.center
			);
			
			ProduceSparkle(); 
			// Deactivating this object stops further entries, so each zone scores once until
			// something reactivates it.
			thisGameObject.SetActiveRecursively(false);
			if(nextTrigger) nextTrigger.SetActiveRecursively(true);
		}
	}
}
