/*
 * Scrolls the camera to the right at speedX world units per second and records each frame's
 * movement for deltaPosition. On Start, it calls Init on every MoveToCameraRunner that
 * FindObjectsOfTypeAll returns.
 */
using UnityEngine;
using System.Linq;
using Vec3=UnityEngine.Vector3;

[System.Serializable]
public class CameraHandlerRunner : MonoBehaviour {
	
	public float speedX = 1;
	
	private Transform _transform;
	private Camera _thisCamera;
	
	private Vec3 _deltaPosition;
	private Vec3 _lastPosition;
	
	void Awake () {
		_transform = transform;
		_lastPosition = _transform.position;
	}
	
	void Start () {
		FindObjectsOfTypeAll(typeof(MoveToCameraRunner)).Cast<MoveToCameraRunner>().ToList().ForEach(x => x.Init());
	}
	
	void Update () {
		_transform.position = new Vec3(_transform.position.x+speedX*Time.deltaTime, _transform.position.y, _transform.position.z);
		
		// The delta is measured after this frame's move, so it covers only the current frame.
		_deltaPosition = _transform.position - _lastPosition;
		_lastPosition = _transform.position;
	}
	
	public virtual Bounds cameraBounds {
		get {
			if (_thisCamera == null) _thisCamera = GetComponent<Camera>();
			// Maps the screen corners to world space and builds a flat box between them. For
			// example, x values of -5 and 5 give a center x of 0 and a width of 10.
			var p1 = _thisCamera.ScreenToWorldPoint(Vec3.zero);
			var p2 = _thisCamera.ScreenToWorldPoint(new Vec3(Screen.width, Screen.height, 0));
			return new Bounds(new Vec3((p1.x +p2.x)/2f, (p1.y+p2.y)/2f, 0), new Vec3(p2.x-p1.x, p2.y-p1.y, 0));
		}
	}
	
	public virtual Vector3 deltaPosition {
		get {return _deltaPosition;}
	}
}
