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

		var ub = this.transform.FindChild("UpBox").GetComponent<BoxCollider>();
		var db = this.transform.FindChild("DownBox").GetComponent<BoxCollider>();

		var cb = this._trCamera.GetComponent<CameraHandlerRunner>().cameraBounds;

		db.transform.localPosition = new Vector3(0, -this._borderSize / 2 - cb.max.y, 50.0f);
		db.size = new Vector3(cb.size.x * 2, this._borderSize, _borderSize);

		ub.transform.localPosition= new Vector3(0, this._borderSize / 2 + cb.max.y, 50.0f);
		ub.size = new Vector3(cb.size.x * 2, this._borderSize, _borderSize);
	}

	void Update()
	{
		this._transform.position = this._trCamera.position;
	}
}
