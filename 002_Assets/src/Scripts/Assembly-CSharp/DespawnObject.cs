/*
 * Returns a pooled instance to its pool, either liveTime seconds after it is spawned or when its
 * PackedSprite finishes animation 0. The spawn pose saved in Awake is restored on despawn, and
 * rigidbody velocity is cleared, so the next spawn starts clean.
 */
using UnityEngine;
using System;
using System.Collections;

[AddComponentMenu("Black Fox/Utils/Despawn Object")]

[Serializable]
public class DespawnObject : MonoBehaviour {
	[Serializable]
	public struct Locus {
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 scale;
		
		public Locus(Vector3 position, Quaternion rotation, Vector3 scale) {
			this.position = position;
			this.rotation = rotation;
			this.scale = scale;
		}
	}
	
	[Serializable]
	public enum DespawnType {
		timeDelayed = 0,
		animationEnd = 1
	}

	public float liveTime;
	public string poolName;
	public DespawnType type;
	
	Transform thisTransform;
	Rigidbody thisRigidbody;
	PackedSprite sprite;
	/// <summary>
	/// Pose captured once in Awake, before any spawn, and written back on every Despawn.
	/// </summary>
	Locus locus;
	
    public DespawnObject() {
        poolName = "Particles";
        type = DespawnType.timeDelayed;
    }
	
	public virtual void Awake() {
		thisTransform = transform;
		thisRigidbody = rigidbody;
		sprite = GetComponent<PackedSprite>();
		locus = new Locus(
            thisTransform.position, thisTransform.rotation, thisTransform.localScale
		);
    }
	
	/// <summary>
	/// With animationEnd but no PackedSprite, neither branch runs and the object stays spawned.
	/// </summary>
	public virtual void OnSpawned() {
		if (sprite && type == DespawnType.animationEnd) {
			sprite.SetAnimCompleteDelegate(delegate {
				Despawn();
			});
			sprite.PlayAnim(0);
		}
		else if (type == DespawnType.timeDelayed) {
			StartCoroutine(DelayedDespawn());
		}
    }
	
	IEnumerator DelayedDespawn() {
		yield return new WaitForSeconds(liveTime);
		Despawn();
    }

   void Despawn() {
        // Gives the transform back to the pool named poolName (default "Particles"). That pool
        // must exist under this name.
        PathologicalGames.PoolManager.Pools[poolName].Despawn(thisTransform);
        thisTransform.position = locus.position;
        thisTransform.rotation = locus.rotation;
        thisTransform.localScale = locus.scale;
        if (thisRigidbody) thisRigidbody.velocity = Vector3.zero;
    }
}
