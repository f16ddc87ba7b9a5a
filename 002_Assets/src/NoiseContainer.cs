/*
 * Keeps a list of transforms that currently disturb this object. Each entry is removed by its own
 * coroutine noiseLifeTime seconds after it was added.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
[AddComponentMenu("Black Fox/Game/Noise Container")]
public class NoiseContainer : MonoBehaviour {
	
	public float noiseLifeTime = 0.5f;
	
	public List<Transform> disturbers;
	
	public virtual void Awake() {
		disturbers = new List<Transform>();
	}
	
	/// <summary>
	/// Добавмляет помеху от источника (источник может быть добавлен лишь единожды)
	/// </summary>
	public virtual bool SetDisturber(Transform disturber) {
		// A source that is already listed is rejected, so its removal timer is not restarted.
		if (disturbers.Contains(disturber)) return false;
		disturbers.Add(disturber);
		StartCoroutine(DelayedRemoveDisturber(disturber));
		return true;
	}
	public virtual bool IsDisturber(Transform disturber) {
		return disturbers.Contains(disturber);
	}
	
	private System.Collections.IEnumerator DelayedRemoveDisturber(Transform disturber) {
		yield return new WaitForSeconds(noiseLifeTime);
		// If this object is deactivated during the wait, the coroutine stops and the entry stays
		// in the list.
		disturbers.Remove(disturber);
	}
	
	public virtual void Main() {}
	
}
