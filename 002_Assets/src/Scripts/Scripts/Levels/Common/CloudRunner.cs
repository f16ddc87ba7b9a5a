/*
 * Gives each cloud a one-time random offset on local y and z and a random uniform size at Start.
 * The x position is left as it is.
 */
using System;
using UnityEngine;

[Serializable]
public class CloudRunner : MonoBehaviour {

	public float scaleMin;
	public float scaleMax;

	public float yDeltaMin;
	public float yDeltaMax;

	public float zDeltaMin;
	public float zDeltaMax;

	protected virtual void Start()
	{
		this.transform.localPosition = this.transform.localPosition + new Vector3 (
			0, 
			UnityEngine.Random.Range(this.yDeltaMin, this.yDeltaMax),
			UnityEngine.Random.Range (this.zDeltaMin, this.zDeltaMax)
		);

		// Using one random factor for all three axes keeps the cloud's proportions.
		this.transform.localScale = Vector3.one * UnityEngine.Random.Range (this.scaleMin, this.scaleMax);
	}

}
