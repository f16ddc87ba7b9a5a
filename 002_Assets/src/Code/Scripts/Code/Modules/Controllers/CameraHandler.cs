/*
 * Drives an orthographic follow camera. A hidden "CameraPoint" transform is the target: it follows
 * the fox in normal play and the player's drag in explore mode, and an optional Bezier path
 * animator can move it on the first explore. Each frame the camera eases toward that point with
 * its own real-time delta, zooms automatically by the target's height or manually by pinch, and is
 * pushed back inside the level bounds. Start derives the maximum zoom from the level size, and
 * messenger events trigger iTween shakes and save the zoom to PlayerPrefs.
 */
using UnityEngine;

#pragma warning disable 219

[AddComponentMenu("Black Fox/Game/Camera Handler")]
[System.Serializable]
public class CameraHandler : MonoBehaviour
{
	/// <summary>
	/// When set, blocks drag exploring while explore mode is on.
	/// </summary>
	[System.NonSerialized]
	public static bool isBlockExplore = false;

	private Transform targetPointTransform;
	private Transform targetObjectTransform;

	public float smoothSpeed = 3;
	
	[System.Serializable]
	public class Zoom
	{
		public float min;
		public float max;
		public float speed;
		public float manualSpeed;
		public ZoomType type;
		
		/// <summary>
		/// Keeps the configured zoom type, because explore mode overrides type with manual and
		/// Update restores it afterwards.
		/// </summary>
		[HideInInspector] public ZoomType origType;

		public Zoom()
		{
			Zoom zoom  = new Zoom(0, 0, 0, 0, ZoomType.auto);
		}

		public Zoom(float min, float max, float speed, float manualSpeed, ZoomType type)
		{
			this.min = min;
			this.max = max;
			this.speed = speed;
			this.manualSpeed = manualSpeed;
			this.type = type;
			this.origType = type;
		}
	}
	/// <summary>
	/// zoom.max is recomputed in Start from the level size, so the value set here or in the
	/// Inspector is replaced.
	/// </summary>
	public Zoom zoom = new Zoom(5, 10, 10, 0.5f, ZoomType.auto);

	public float speedExplore = 1;

	[System.Serializable]
	public class TouchDistance
	{
		/// <summary>
		/// Pinch state. currDelta is how far the fingers have closed since the pinch began;
		/// prevDelta is the value from the previous frame.
		/// </summary>
		public float startDistance;
		public float prevDelta;
		public float currDelta;

		public TouchDistance()
		{
			TouchDistance dist = new TouchDistance(0, 0, 0);
		}

		public TouchDistance(float start, float prev, float curr)
		{
			startDistance = start;
			prevDelta = prev;
			currDelta = curr;
		}
	}
	
	private Transform thisTransform;
	private GameObject thisGameObject;
	private Camera thisCamera;
	
	private TouchDistance dist;
	
	private bool isCameraShaking = false;
	/// <summary>
	/// Last Environment.TickCount in milliseconds. It starts at zero, so the first frame's delta is
	/// large and the first eases reach the target at once.
	/// </summary>
	private int _time;
	
	private string _playerPrefsKey = "Camera/zoom";
	private bool _drag = false;
	/// <summary>
	/// Seconds left before an idle drag returns the target to the fox.
	/// </summary>
	private float _timeDrag;
	private float _deltaTime;

	private GUIManager2 _gui;
	
	private float _timeShake;	
	
	private CameraPathBezierAnimator _pathAnimator;
	private bool _pathAnimationStart = false;
	private bool _pathAnimationEnd = false;

	private Transform[] cameraPathPoints;
	private Transform cameraStartPoint;
	private Transform cameraEndPoint;
	
	public virtual void Awake()
	{
		thisTransform = transform;
		thisGameObject = gameObject;
		thisCamera = camera;
		
		zoom.origType = zoom.type;
		
		dist = new TouchDistance();
		
		GameObject go = GameObject.FindWithTag("Fox");
		targetObjectTransform = go.transform;
		
		// Create target point
		GameObject pointObject = new GameObject("CameraPoint");
		targetPointTransform = pointObject.transform;
		// The target starts on the fox. When a CameraPath with children exists, it moves to the
		// first child at z 0 instead.
		targetPointTransform.position = targetObjectTransform.position;

		// Path camera
		GameObject cameraPathContainer = GameObject.Find("CameraPath");
		if (cameraPathContainer)
			cameraPathPoints = Helpers.GetChildren(cameraPathContainer.transform);
		if (cameraPathContainer && cameraPathPoints.Length > 0) {
			cameraStartPoint = cameraPathPoints[0];
			cameraEndPoint = cameraPathPoints[cameraPathPoints.Length-1];
		}
		
		if (cameraStartPoint)
			targetPointTransform.position = new Vector3(cameraStartPoint.position.x, cameraStartPoint.position.y, 0f);

		// Only x and y follow the target; the camera keeps its own depth.
		thisTransform.position = new Vector3(targetPointTransform.position.x, targetPointTransform.position.y, thisTransform.position.z);

		/*
		 * For iTween shake
		 */
		iTween.Init(thisGameObject);		
	}
	
	public virtual void Start()
	{
		_gui = Managers.GetGUI();

		Messenger.instance.Listen("physics", this);
		Messenger.instance.Listen("level", this);

		// Measures the world area visible at the minimum size. zoom.max is then scaled so the
		// widest view just fits the level's limiting dimension. Example: with level height 40, a
		// visible height of 10 and min 5, max becomes 20.
		thisCamera.orthographicSize = zoom.min;
		Vector3 lowerLeft = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
		Vector3 upperLeft = camera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 0.0f));
		Vector3 upperRight = camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
		float width = Managers.GetLevel().bounds.width;
		float height = Managers.GetLevel().bounds.height;
		float widthWorld = (upperLeft - upperRight).magnitude;
		float heightWorld = (upperLeft - lowerLeft).magnitude;
		
		if (width / height >= thisCamera.aspect) {
			zoom.max = height / heightWorld * zoom.min;
		} else {		
			zoom.max = width / widthWorld * zoom.min;
		}

		if (! (zoom.max >= zoom.min)) D.LogWarning("CameraHandler: Level to small. Decrease camera's min zoom value or increase level's dimensions");
		
		// Jumps straight to the size the auto zoom wants for the current target height.
		thisCamera.orthographicSize += CalculateZoomDelta();		
		
		// Path camera
		GameObject goPath = GameObject.Find("CameraPath");
		// The path animator is used only in path explore mode; it moves the target point rather
		// than the camera.
		if (goPath != null && AppManager.isPathExploreMode == true) {
			_pathAnimator = goPath.GetComponent<CameraPathBezierAnimator>();
			if (_pathAnimator != null)
				_pathAnimator.animationTarget = targetPointTransform;
		}
	}

	public virtual void Update()
	{
		// Uses real milliseconds, so the camera's easing and shake timer are not affected by
		// Time.timeScale.
		_deltaTime  = (System.Environment.TickCount - _time) / 1000f;
		_time = System.Environment.TickCount;
		
		if (isCameraShaking) {
			_timeShake -= _deltaTime;
			if (_timeShake < 0) {
				iTween.Stop(thisGameObject);
				isCameraShaking = false;
			}
		}

		if ((Managers.GetApp() == null || Managers.GetApp().isPause == true) || targetObjectTransform == null) {
			ClampCameraPosition();
		} else {		
			// Mathf.Lerp clamps t to 1. With smoothSpeed 3 at 60 fps, t is about 0.05, so the
			// camera closes about 5% of the gap each frame.
			float x = Mathf.Lerp(thisTransform.position.x, targetPointTransform.position.x, smoothSpeed * _deltaTime);
			thisTransform.position = new Vector3(x, thisTransform.position.y, thisTransform.position.z);
		
			float y = Mathf.Lerp(thisTransform.position.y, targetPointTransform.position.y, smoothSpeed * _deltaTime);
			thisTransform.position = new Vector3(thisTransform.position.x, y, thisTransform.position.z);
		
			if (Managers.GetApp().isExplore == true) {
				if (AppManager.isPathExploreMode && !_pathAnimationEnd) {
					if (_pathAnimator != null) {
						// Waits until the GUI has finished loading. The first call plays the path
						// and subscribes to its end; after that, any touch sets pathTime to 0.5.
						if (Managers.GetGUI().IsLateLoaded()) {
							if (_pathAnimationStart) {
								if (Input.touchCount > 0) {
									_pathAnimator.pathTime = 0.5f;
								}
							} else {
								_pathAnimationStart = true;
								_pathAnimator.Play();
								CameraPathEvent.AddListener(CameraPathEvent.ANIMATION_FINISHED, _EndCameraAnimation);
							}
						}
					} else {
						// Without an animator the fly-through is skipped and the game starts
						// directly.
						_PathExploreModeOff();
						Managers.GetApp().StartGame();
					}
				} else {
					zoom.type = ZoomType.manual;
					if (isBlockExplore == false) {
						ExploreCamera();
					}
				}
			} else {
				zoom.type = zoom.origType;
				targetPointTransform.position = targetObjectTransform.position;
				// Leaving explore mode in the middle of the path unsubscribes the listener and
				// marks the path as done, so it does not restart.
				if (_pathAnimationStart && !_pathAnimationEnd) {
					CameraPathEvent.RemoveListener(CameraPathEvent.ANIMATION_FINISHED, _EndCameraAnimation);
					_pathAnimationEnd = true;
				}
			}
		
			_Zoom();
			ClampCameraPosition();
		}
	}
	
	private void _Zoom()
	{
		ZoomType type = zoom.type;
		if (type == ZoomType.manual) {
			ZoomCamera(zoom.min, zoom.max, zoom.manualSpeed, _deltaTime);
		} else if (type == ZoomType.auto) {
			if (Managers.GetApp().isPause == false)
				ZoomCamera(zoom.min, zoom.max, zoom.speed, _deltaTime);
		}
	}

	private void _PathExploreModeOff()
	{
		// The static flag is kept while the app is in its load-start state.
		if (Managers.GetApp().isLoadStart == false)		
			AppManager.isPathExploreMode = false;
	}

	private void _EndCameraAnimation()
	{
		CameraPathEvent.RemoveListener(CameraPathEvent.ANIMATION_FINISHED, _EndCameraAnimation);
		
		_PathExploreModeOff();
		
		_pathAnimationEnd = true;
		// Playing is deferred through the GUI's GapCall, and it starts only if the GameScreen page
		// is showing then.
		Managers.GetGUI().GapCall(_PlayAfterCameraAnimation);
	}

	private void _PlayAfterCameraAnimation(object obj = null)
	{
		if (Managers.GetGUI().state == "GameScreen") Managers.GetApp().PlayGame();
	}

	private void ExploreCamera()
	{
		Vector2 deltaPosition = new Vector2();
		
		if (Input.touchCount > 0) {
			_drag = false;
			// One finger drags. A second finger cancels the drag, leaving the gesture to the pinch
			// zoom.
			if (Input.touchCount == 1) {
				deltaPosition = Input.GetTouch(0).deltaPosition * speedExplore * 0.1f;							
				_drag = true;
			}
			
			if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch (0).phase == TouchPhase.Canceled) {
				_drag = false;
			}
		}
		
		if (_drag) {
			// The target moves opposite to the finger, scaled by speedExplore × 0.1, and is
			// clamped so the view stays inside the level.
			targetPointTransform.position -= new Vector3(deltaPosition.x, deltaPosition.y, 0.0f);
			ClampTargetPosition();
			_timeDrag = 1;
		} else {
			// After the finger lifts, the target stays put for one second, then snaps back to the
			// fox.
			_timeDrag -= _deltaTime;
			if (_timeDrag <= 0)
				targetPointTransform.position = targetObjectTransform.position;
		}
	}

	private void ClampTargetPosition()
	{
		Rect level = Managers.GetLevel().bounds;

		// c_rt and c_lb are the view's corner offsets from the camera centre. The target is
		// clamped so that a camera centred on it would fit inside the level.
		Vector3 vp = camera.WorldToViewportPoint(targetPointTransform.position);
		Vector3 c_rt = camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, vp.z)) - camera.transform.position;
		Vector3 c_lb = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, vp.z)) - camera.transform.position;
		
		targetPointTransform.position = new Vector3(Mathf.Clamp(targetPointTransform.position.x, level.xMin - c_lb.x, level.xMax - c_rt.x), targetPointTransform.position.y, targetPointTransform.position.z);
		targetPointTransform.position = new Vector3(targetPointTransform.position.x, Mathf.Clamp(targetPointTransform.position.y, level.yMin - c_lb.y, level.yMax - c_rt.y), targetPointTransform.position.z);
	}

	private void ClampCameraPosition()
	{		
		Rect level = Managers.GetLevel().bounds;
		Vector3 delta = Vector3.zero;

		Vector3 vp = camera.WorldToViewportPoint(targetPointTransform.position);		
		Vector3 c_rt = camera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, vp.z));
		
		// First pulls the view back if its right or top edge is past the level, then pushes it
		// back if its left or bottom edge is. When the view is larger than the level, the second
		// push wins.
		delta.x = Mathf.Min(level.xMax - c_rt.x, 0);
		delta.y = Mathf.Min(level.yMax - c_rt.y, 0);
		thisTransform.position = thisTransform.position + delta;
		
		Vector3 c_lb = camera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, vp.z));
		
		delta.x = Mathf.Max(level.xMin - c_lb.x, 0);
		delta.y = Mathf.Max(level.yMin - c_lb.y, 0);
		thisTransform.position = thisTransform.position + delta;		
	}

	private void ZoomCamera(float min, float max, float speed, float deltaTime)
	{
		GameScreen page = _gui.GetPage("GameScreen") as GameScreen;
		 
		if (zoom.type == ZoomType.manual) {
			// Manual zoom pauses while the joystick or the pickup button is held, so those touches
			// are not read as a pinch.
			if (page.isJoystickPressed ||
			    page.isPickupBtnPressed) return;
		}
		
		float delta = 0f;
		float stepKey = 5f;

		if (Application.isEditor) {
	        if (Input.GetKey(KeyCode.KeypadPlus)) {
	           	delta = -stepKey;
			} else if (Input.GetKey(KeyCode.KeypadMinus)) {   
				delta = stepKey;
			}
		}

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if (Input.touchCount == 2) {
				if (Input.GetTouch(0).phase == TouchPhase.Began || Input.GetTouch(1).phase == TouchPhase.Began) {
					// The start distance is reset whenever either finger begins a touch. currDelta
					// grows as the fingers close, and a larger orthographic size zooms out.
					dist.startDistance = (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
					dist.currDelta = 0;
				}
				
				dist.prevDelta = dist.currDelta;
				if (Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved)
					dist.currDelta = dist.startDistance - (Input.GetTouch(0).position - Input.GetTouch(1).position).magnitude;
				
				// Only the change since the last frame is applied, limited to ±30.
				delta = dist.currDelta - dist.prevDelta;
				delta = Mathf.Clamp(delta, -30, 30);
			}
		}
		
		if (zoom.type == ZoomType.auto) {
			// Auto mode discards any key or pinch input and uses the height-based target instead.
			delta = CalculateZoomDelta();
		}
		
		thisCamera.orthographicSize = Mathf.Lerp(thisCamera.orthographicSize, thisCamera.orthographicSize + delta, speed * deltaTime);
		thisCamera.orthographicSize = Mathf.Clamp(thisCamera.orthographicSize, min, max);		
	}

	private float CalculateZoomDelta()
	{
		float levelHeight = Managers.GetLevel().bounds.height;
		float targetHeight = targetPointTransform.position.y - Managers.GetLevel().bounds.yMin;
		// Maps the target's height linearly from min at the level floor to max at the top, then
		// subtracts the current size. Example: height 40, target 10 above yMin, min 5, max 20
		// gives 8.75.
		return (targetHeight/levelHeight) * (zoom.max - zoom.min) + zoom.min - thisCamera.orthographicSize;
	}

	public virtual void _OnCreateShockWave(MessageOnCreateShockWave msg)
	{
		// Shakes along the direction from the camera toward the wave in the xy plane.
		Vector3 dir = msg.position - thisTransform.position;
		dir.z = 0.0f;
		dir.Normalize();
		
		/*
		 * To catch shock wave above playing area
		 */
		if (!isCameraShaking) {
			// Raises the camera by one unit only when it is not already shaking, so repeated waves
			// don't stack the offset.
			thisTransform.position = new Vector3(thisTransform.position.x, thisTransform.position.y + 1, thisTransform.position.z);
		}
		
		isCameraShaking = true;
		_timeShake = 1.0f;		
		
		iTween.ShakePosition(thisGameObject, dir, _timeShake);
	}
	
	public virtual void _OnShakeCamera(MessageOnShakeCamera msg)
	{
		isCameraShaking = true;
		_timeShake = 0.5f;
		
		iTween.ShakePosition(thisGameObject, Vector3.right, _timeShake);		
	}
	
	public virtual void _StartLoadLevel(MessageStartLoadLevel msg)
	{
		// Saves the current orthographic size under "Camera/zoom" when a level begins loading.
		PlayerPrefs.SetFloat(_playerPrefsKey, thisCamera.orthographicSize);
	}

	[System.Serializable]
	public enum ZoomType
	{
		manual = 0,
		auto   = 1,
	};

	/*
	 * This function need for subclasses.
	 */
	public virtual void Main()
	{			
	}
}
