/*
 * Keeps two box colliders just above and below the camera view by following the camera each frame.
 * Start sizes and places them once from the camera bounds.
 */
using System;
using UnityEngine;

[Serializable]
public class BorderRunner : MonoBehaviour {

	private float _borderSize;
	private Transform _trCamera;
	private Transform _transform;

	public BorderRunner(){
		this._borderSize = 10.0f;
	}

	void Start()
	{
		this._trCamera = ManagersRunner.GetCamera ().transform;
		this._transform = this.transform;

		var upBox = this.transform.FindChild("UpBox").GetComponent<BoxCollider>();
		var downBox = this.transform.FindChild("DownBox").GetComponent<BoxCollider>();

		var cameraBounds = this._trCamera.GetComponent<CameraHandlerRunner>().cameraBounds;

		// Each box is 10 thick and centred half that beyond cameraBounds.max.y. For example, max.y
		// 5 puts the lower box at y −10 and the upper box at y 10, each twice the bounds' width
		// wide.
		downBox.transform.localPosition = new Vector3(0, -this._borderSize / 2 - cameraBounds.max.y, 50.0f);
		downBox.size = new Vector3(cameraBounds.size.x * 2, this._borderSize, _borderSize);

		upBox.transform.localPosition= new Vector3(0, this._borderSize / 2 + cameraBounds.max.y, 50.0f);
		upBox.size = new Vector3(cameraBounds.size.x * 2, this._borderSize, _borderSize);
	}

	void Update()
	{
		this._transform.position = this._trCamera.position;
	}
}
