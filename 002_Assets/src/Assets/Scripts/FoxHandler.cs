/*
 * Each frame while the app is in play, turns the active input mode into a direction vector: arrow
 * keys, a joystick factor that arrives by message, a steering target on touch screens, or device
 * tilt. The vector is scaled per mode, by the carried-prey load and by the app's sensitivity, then
 * added to the rigidbody velocity with per-frame damping and a speed cap. After that the body is
 * tilted by its horizontal speed, and any velocity component pushing past the level bounds is
 * zeroed. The propeller animation is then updated. Message handlers change the cargo load, the
 * touch target, the control mode and the joystick factor between frames, and Start must fill the
 * speed tables before Update indexes them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * Script для обработки логики Лисы
 */
[AddComponentMenu("Black Fox/Game/Fox Handler")]
[Serializable]
public class FoxHandler : MonoBehaviour
{	
    [NonSerialized]
    public static float	thresholdMTP;	//пороговое расстояние между положением персонажа и курсором для precise-управления
	
    /// <summary>
    /// Per-mode multipliers indexed by the current control. Start adds entries for four modes, and
    /// Update reads them by key, so a control value with no entry would throw KeyNotFoundException.
    /// </summary>
    public	Dictionary<Control, float>	playerSpeedX; 
    public	Dictionary<Control, float>	playerSpeedYUp; 
    public	Dictionary<Control, float>	playerSpeedYDown;

    /// <summary>
    /// The velocity cap is speedMax * _maxSpeedCoof. The same value sets the tilt scale: a
    /// horizontal speed equal to speedMax gives a roll of -angleMax.
    /// </summary>
    public	float speedMax = 25;
	/// <summary>
	/// Damping factor applied each frame as 1 - (1 - energy) * deltaTime * 100. With 0.975 at
	/// deltaTime 0.01 this gives 1 - 0.025 * 1 = 0.975 of the velocity kept.
	/// </summary>
	public	float energy = 0.975f;
	public	float angleMax = 45;
	
	/// <summary>
	/// Set by SetThresholds from the base values divided by the accelerometer sensitivity. For
	/// example, a sensitivity of 2 gives 10 and 22.5 degrees.
	/// </summary>
	private float minThresholdAngle;
	private float maxThresholdAngle;
	
	private float baseMinThresholdAngle	= 20;
	private float baseMaxThresholdAngle	= 45;

    [NonSerialized]
    private static float _maxSpeedSmoothDamp 	= 2;
    [NonSerialized]
    private static float _maxSpeedCoofJoy2		= 0.8f;
    [NonSerialized]
    private static float _maxTimeCoofJoy2		= 2;
    [NonSerialized]
    private static float keySpeedMax			= 1;
    [NonSerialized]
    private static float speedKey				= 1;
    /// <summary>
    /// Touch-mode direction is divided by this value unless the double-tap flag is set. Normal
    /// touch speed is therefore 1/1.5 of the boosted speed.
    /// </summary>
    [NonSerialized]
    private static float _mtpDoubleTapSpeedCoof	= 1.5f;
    /// <summary>
    /// In UpdateMtp, a target closer than distSlowDownMTP + freeRunningMTP (3.1 by default) slows
    /// the fox in proportion to the distance.
    /// </summary>
    [NonSerialized]
    public static float distSlowDownMTP			= 3;
    [NonSerialized]
    public static float freeRunningMTP			= 0.1f;

    //MTP_2
    [NonSerialized]
    public static float mtpSwipeMinVelocity = 200;
    [NonSerialized]
    public static float mtpSwipeMinDist = 15;

    //test MTP
    [NonSerialized]
    public static float sizeDieZone	= 0.2f;						//размер части GUI-окна виртуального джойстика MTP в котором не обрабатывается управление

    [NonSerialized]
    public static float radiusDiscreteCount	= 3;					//количество дискретных радиусных отрезков
    [NonSerialized]
    public static float angleDiscreteCount	= 8;					//количество дискретных угловых интервалов управления
	
	//Slider
	[NonSerialized]
	public static float	sliderSensitivity = 0.6f;
	[NonSerialized]
	public static float	sliderSpeedDown	= 1;
	[NonSerialized]
	public static float	deadZoneSlider = 1;
    [NonSerialized]
    public static Vector2 speedSlider					= Vector2.zero;
    [NonSerialized]
    public static Vector2 speedSliderVelocity			= Vector2.zero;
    [NonSerialized]
    public static Vector2 dirSlider						= Vector2.zero;
    [NonSerialized]
    public static Vector2 distSlider					= Vector2.zero;
    [NonSerialized]
    public static float timeSlider						= 0;
    [NonSerialized]
    public static float intevalSlider					= 0;
    [NonSerialized]
    public static float intevalSlider2					= 0;

    [NonSerialized]
    public static Vector2 distSliderS				= Vector2.zero;
    [NonSerialized]
    public static float timeSliderS						= 0; 
    [NonSerialized]
    public static Vector2 dirSliderS						= Vector2.zero;

    [NonSerialized]
    public static Vector2 distSliderV						= Vector2.zero;
    [NonSerialized]
    public static float timeSliderV				= 0;
    [NonSerialized]
    public static Vector2 dirSliderV						= Vector2.zero;

    [NonSerialized]
    public static bool beforeIsDragJoystick                 = false;

    private Vector3 dir = Vector3.zero;
    private Vector2 dirKey = Vector2.zero;

    /// <summary>
    /// Multiplier on the speed cap. Joystick and tilt modes ease it toward 1 or 0.5, touch mode
    /// sets it directly, and keyboard mode leaves it at its last value.
    /// </summary>
    private float _maxSpeedCoof = 1;
    private float _maxSpeedCoofVelocity;

    private Rigidbody thisRigidbody;
    private Transform thisTransform;
    private Camera thisCamera;

    private Control _control;
    private Rect bounds;

    private GameObject _mtpTarget;
    private Transform _mtpTargetTransform;
	
	private bool _useMtpDoubleTapSpeedCoof;
	private bool showDebugTempUI;
	private Vector2 _factorJoystick;
	
	/// <summary>
	/// Load from carried prey: 0 when nothing is carried, otherwise a mass ratio capped at 0.7 (see
	/// _OnCatchPrey). It slows upward motion and speeds downward motion.
	/// </summary>
	private float cargoSpeed = 0f;
	
	private FoxAI	foxAI;
	private PropellerHandler propellerHandler;

    #region Getters/Setters
    public virtual Vector3 GetDir()
    {
        return dir;
    }
    public virtual float GetMaxSpeedCoof()
    {
        return _maxSpeedCoof;
    }
    public virtual float GetMtpDoubleTapSpeedCoof()
    {
        return _mtpDoubleTapSpeedCoof;
    }
    public virtual void SetUseMtpDoubleTapSpeedCoof(bool val)
    {
        _useMtpDoubleTapSpeedCoof = val;
    }
    public virtual bool GetUseMtpDoubleTapSpeedCoof()
    {
        return _useMtpDoubleTapSpeedCoof;
    }
    #endregion


    //MonoBehaviour Messages
    #region Mono
    public virtual void Awake()
    {
        dir = Vector3.zero;

        thisRigidbody = rigidbody;
        thisTransform = transform;

        thisCamera = Camera.main;
		
		foxAI = GetComponent<FoxAI>();
        // Resolved by scene path, so Awake throws if no "Fox/Propeller" object with a
        // PropellerHandler exists.
        propellerHandler = GameObject.Find("Fox/Propeller").GetComponent<PropellerHandler>();
    }

    public virtual void Start()
    {
        Messenger.instance.Listen("ai",			this);
        Messenger.instance.Listen("hunt",		this);
        Messenger.instance.Listen("ui",			this);

        // The bounds are copied once here; changes to the level bounds after Start are not seen by
        // the edge checks in Update.
        bounds = Managers.GetLevel().bounds;

        _control = Managers.GetApp().GetControl();
		
        Managers.GetGUI().SyncMainFingerWithWorldPosition(thisTransform.position);
		
		// The tables are created in Start rather than Awake. Unity runs Start before the first
		// Update, so the lookups in Update find them filled.
		playerSpeedX 	= new Dictionary<Control, float>();
		playerSpeedYUp 	= new Dictionary<Control, float>();
		playerSpeedYDown= new Dictionary<Control, float>();
		
		playerSpeedX.Add(Control.Touchscreen,		1);
		playerSpeedYUp.Add(Control.Touchscreen,		1);
		playerSpeedYDown.Add(Control.Touchscreen,	1);

		playerSpeedX.Add(Control.Keyboard,		0.8f);
		playerSpeedYUp.Add(Control.Keyboard,	0.8f);
		playerSpeedYDown.Add(Control.Keyboard,	0.8f);
		
		playerSpeedX.Add(Control.Joystick,		0.8f);
		playerSpeedYUp.Add(Control.Joystick,	0.8f);
		playerSpeedYDown.Add(Control.Joystick,	0.8f);
		
		playerSpeedX.Add(Control.Accelerometer,		1);
		playerSpeedYUp.Add(Control.Accelerometer,		1);
		playerSpeedYDown.Add(Control.Accelerometer,	1);
    }

    public virtual void Update()
    {
        if (!Managers.GetApp().isPlay)
            return;

        // Cleared each frame so keyboard input does not accumulate; UpdateJoy and UpdateAcc also
        // write into this field before returning it.
        dir = Vector3.zero;

        float factorX = 0;
        float factorY = 0;
        
        var ctrl = _control;
        if (ctrl == Control.Keyboard)
        {
            // Left takes priority over right and up over down, so pressing both keys of a pair
            // moves toward the first one checked.
            if(Input.GetKey(KeyCode.LeftArrow))
                dir.x -= playerSpeedX[_control];
            else if(Input.GetKey(KeyCode.RightArrow))
                dir.x += playerSpeedX[_control];

            if(Input.GetKey(KeyCode.UpArrow))
                dir.y += playerSpeedYUp[_control];
            else if(Input.GetKey(KeyCode.DownArrow))
                dir.y -= playerSpeedYDown[_control];
			
			// Keyboard mode gets an extra downward pull while moving vertically. Moving up in
			// keyboard mode with cargo 0.5 gives dir.y = 0.8 - 0.8 * 0.5 = 0.4. With no vertical
			// key, factorY stays 0 and there is no pull.
			if(dir.y < 0)
				factorY = playerSpeedYDown[_control];
			else if(dir.y > 0)
				factorY = playerSpeedYUp[_control];
			
			dir.y -= factorY * cargoSpeed;

            // Only a new message instance is created here; nothing keeps a reference to it.
            if (Input.GetKeyDown(KeyCode.Space))
                new MessageOnPickupBtnClick();
        }
        else if (ctrl == Control.Joystick)
            dir = UpdateJoy();
        else if (ctrl == Control.Touchscreen)
            dir = UpdateMtp();
        else if (ctrl == Control.Accelerometer)
            dir = UpdateAcc();

        // Vectors are normalized only when longer than 1. Keyboard diagonal (0.8, 0.8) has length
        // about 1.13 and becomes about (0.707, 0.707), while shorter analog input keeps its
        // magnitude.
        if(dir.sqrMagnitude > 1)
            dir.Normalize();
        
        // Second per-mode scaling, with cargo applied as (1 + cargoSpeed) going down and (1 -
        // cargoSpeed) going up. Touch mode going up with cargo 0.5 gives factorY 0.5; going down
        // it gives 1.5.
        factorX =  playerSpeedX[_control];
        if(dir.y < 0)
        {
            factorY = playerSpeedYDown[_control];
            factorY += factorY*cargoSpeed;
        }
        else if(dir.y > 0)
        {
            factorY = playerSpeedYUp[_control];
            factorY -= factorY*cargoSpeed;
        }
		
		dir.x *= factorX;
		dir.y *= factorY;

        dir *= Managers.GetApp().GetCurrentControlSensitivity();
   
        if (ctrl == Control.Touchscreen && !_useMtpDoubleTapSpeedCoof)	//при обычной скорости задействуем тач 100% энергии
            dir /= _mtpDoubleTapSpeedCoof;

        // Both the push and the damping are scaled by deltaTime, so their strength per second
        // stays roughly the same across frame rates.
        thisRigidbody.velocity += dir * Time.deltaTime * 100;
        thisRigidbody.velocity *= 1 - (1 - energy) * Time.deltaTime * 100;

        // The speed cap is skipped only when both foxAI.catchBtn and foxAI.rushReady are true.
        if(!foxAI.catchBtn || !foxAI.rushReady)
        if (thisRigidbody.velocity.sqrMagnitude > Mathf.Pow(speedMax * _maxSpeedCoof, 2))
            thisRigidbody.velocity = thisRigidbody.velocity.normalized * (speedMax * _maxSpeedCoof);

        //наклон при полете
        var angleZ = -(thisRigidbody.velocity.x / speedMax) * angleMax;
        // The roll grows with horizontal velocity. With speedMax 25 and angleMax 45, a speed of
        // 12.5 to the right gives -22.5 degrees. When the cap is skipped, the roll can exceed
        // angleMax.
        var rotation = thisRigidbody.rotation;
        var euler = rotation.eulerAngles;
        euler.z = angleZ;
        rotation.eulerAngles = euler;
        thisRigidbody.rotation = rotation;

        //проверка выхода за границы поля игры
        var pos = thisRigidbody.position;
        // Within 1 unit of an edge, only the component heading outward is zeroed. The position
        // itself is never clamped, and motion back inward stays free.
        if (pos.x < bounds.xMin + 1)
        if (thisRigidbody.velocity.x < 0)
        {
            var vel = thisRigidbody.velocity;
            vel.x = 0;
            thisRigidbody.velocity = vel;
        }

        if (pos.x > bounds.xMax - 1)
        if (thisRigidbody.velocity.x > 0)
        {
            var vel = thisRigidbody.velocity;
            vel.x = 0;
            thisRigidbody.velocity = vel;
        }

        if (pos.y < bounds.yMin + 1)
        if (thisRigidbody.velocity.y < 0)
        {
            var vel = thisRigidbody.velocity;
            vel.y = 0;
            thisRigidbody.velocity = vel;
        }

        if (pos.y > bounds.yMax - 1)
        if (thisRigidbody.velocity.y > 0)
        {
            var vel = thisRigidbody.velocity;
            vel.y = 0;
            thisRigidbody.velocity = vel;
        }
		
		// Runs only on frames in play, because of the early return at the top of Update.
		PropellerUpdate();
    }
	
	public virtual void PropellerUpdate()
	{ 
        // Not standing starts the spin; standing while in play plays the stop animation; otherwise
        // the propeller jumps straight to its stopped pose.
        if (!foxAI.IsStand())
            propellerHandler.StartRotation();
        else if (Managers.GetApp().isPlay)
            propellerHandler.StopRotation();
        else
            propellerHandler.StopRotationImmediate();
    }
    #endregion

    #region UpdateSpeed
    /// <summary>
    /// Steers from the last factor received through _SetStateJoystick. A squared length above 0.25,
    /// meaning the stick is pushed more than halfway, eases the speed cap toward full; otherwise it
    /// eases toward half, with a 0.2 s smooth time.
    /// </summary>
    private Vector3 UpdateJoy()
    {
        var val = _factorJoystick;
		
        dir.x = val.x;
        dir.y = val.y;

        if (Mathf.Pow(val.x, 2) + Mathf.Pow(val.y, 2) > 0.25f)
            _maxSpeedCoof = Mathf.SmoothDamp(_maxSpeedCoof, 1, ref _maxSpeedCoofVelocity, 0.2f);    
        else
            _maxSpeedCoof = Mathf.SmoothDamp(_maxSpeedCoof, 0.5f, ref _maxSpeedCoofVelocity, 0.2f);

        return dir;
    }

    /// <summary>
    /// Horizontal input is raw tilt scaled by 90 / maxThreshold. With maxThreshold 45, kAccel is 2,
    /// so an acceleration.x of 0.5 gives dir.x 1.
    /// </summary>
    private Vector3 UpdateAcc()
    {
		if (!Managers.GetApp().isPlay)
			return Vector3.zero;
			
		SetThresholds(Managers.GetApp().GetBaseAccSensitivity());
        float kAccel = 90 / Mathf.Clamp(maxThresholdAngle, 1, 90);            
        
        Vector2 gameAngle = Managers.GetApp().GetBaseGameAngle(); 
		float angleY = Managers.GetApp().CalculateGameAngleY();

        dir.x = Input.acceleration.x * kAccel;
		
        // The vertical value is the angle difference from the base pose. When the two angles lie
        // on opposite sides of ±180, 360 is added or subtracted. Base 170 and current -170 give
        // 170 + 170 - 360 = -20, then -20 / maxThreshold.
        if((angleY > -180 && angleY < -90) && (gameAngle.y > 90 && gameAngle.y < 180))
            dir.y = (gameAngle.y - angleY - 360) / maxThresholdAngle;
        else if((angleY > 90 && angleY < 180) && (gameAngle.y > -180 && gameAngle.y < -90))
            dir.y = (gameAngle.y - angleY + 360) / maxThresholdAngle;
        else
            dir.y = (gameAngle.y - angleY) / maxThresholdAngle;	
		

        // GetAccAngle multiplies back by maxThresholdAngle, so the test is in degrees. For x this
        // works out to acceleration.x * 90 whenever maxThreshold is between 1 and 90.
        if(Mathf.Abs(GetAccAngle(dir.x)) > minThresholdAngle || Mathf.Abs(GetAccAngle(dir.y)) > minThresholdAngle)
            _maxSpeedCoof = Mathf.SmoothDamp(_maxSpeedCoof, 1, ref _maxSpeedCoofVelocity, 0.2f);
        else
            _maxSpeedCoof = Mathf.SmoothDamp(_maxSpeedCoof, 0.5f, ref _maxSpeedCoofVelocity, 0.2f);
			
		// Resets any NaN so it cannot feed into the next SmoothDamp call and stay there.
		if (float.IsNaN(_maxSpeedCoofVelocity))
			_maxSpeedCoofVelocity = 0;
		if (float.IsNaN(_maxSpeedCoof))
			_maxSpeedCoof = 0;

        return dir;
    }

    /// <summary>
    /// Steers toward the selected item, or toward the finger's world position when nothing is
    /// selected or cargo is carried. Inside the slow-down zone, length and cap fall off linearly:
    /// at distance 1.5 the direction has length 0.5 and the cap is 1.5 / 3 + 0.1 = 0.6. Between 3
    /// and 3.1 the length is slightly over 1, and Update then normalizes it.
    /// </summary>
    private Vector3 UpdateMtp()
    {
        Vector3 direction = new Vector3();
        Vector3 diff = new Vector3();

        if (_mtpTargetTransform == null || foxAI.IsCargo())
            diff = Managers.GetGUI().mainFingerWorldPosition - thisTransform.position;
        else
            diff = _mtpTargetTransform.position - thisTransform.position;

        var mag = diff.magnitude;
		
		if (mag < distSlowDownMTP + freeRunningMTP)
        {
            _maxSpeedCoof  = mag / distSlowDownMTP + freeRunningMTP;
            direction = diff.normalized * (mag / distSlowDownMTP);
        }
        else
        {
            _maxSpeedCoof = 1;
            direction = diff.normalized;
        }

        return direction;
    }

    private float GetAccAngle(float dirValue)
    {
        return dirValue * maxThresholdAngle;
    }
	
	/// <summary>
	/// Higher sensitivity shrinks both thresholds, so smaller tilts reach full input.
	/// </summary>
	private void SetThresholds(float val)
	{
		maxThresholdAngle = baseMaxThresholdAngle / val;
		minThresholdAngle = baseMinThresholdAngle / val;
	}
	
    #endregion

    #region Gestures
    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable means a disabled component gets no drag
    /// callbacks.
    /// </summary>
    public virtual void OnEnable()
    {
        Managers.GetApp().customDragGesture.OnGesture += OnDrag;
    }

    public virtual void OnDisable()
    {
        Managers.GetApp().customDragGesture.OnGesture -= OnDrag;
    }

    private void OnDrag(DragGesture gesture)
    {
        // Starting a drag drops the selected item, so touch steering falls back to the finger
        // position.
        if (gesture.Phase == ContinuousGesturePhase.Started)
        {
            _mtpTarget = null;
            _mtpTargetTransform = null;
        }
    }
    #endregion
	
	#region Messages
	/// <summary>
	/// Lighter prey gives a load equal to the mass ratio (prey 2, hunter 5 gives 0.4); equal or
	/// heavier prey gives 0.7. Both objects need a Rigidbody. The finger is then synced to the fox
	/// so touch steering does not pull toward an old point.
	/// </summary>
	public virtual void _OnCatchPrey(MessageOnCatchPrey msg)
	{	
		if (!msg.prey)
			return;
		
		var preyMass = msg.prey.GetComponent<Rigidbody>().mass;
		var hunterMass = msg.hunter.GetComponent<Rigidbody>().mass;
		
		if(preyMass < hunterMass)
			cargoSpeed = preyMass / hunterMass;
		else
			cargoSpeed = 0.7f;
		
		Managers.GetGUI().SyncMainFingerWithWorldPosition(thisTransform.position);
	}
	
	public virtual void _OnDropPrey(MessageOnDropPrey msg)
	{		
		cargoSpeed = 0;					
		Managers.GetGUI().SyncMainFingerWithWorldPosition(thisTransform.position);
	}
	
	/// <summary>
	/// Resets the load like a drop, but does not resync the finger position.
	/// </summary>
	public virtual void _OnScorePrey(MessageOnScorePrey msg)
	{
		cargoSpeed = 0;
	}
	
	public virtual void _OnItemSelect(MessageOnItemSelect msg)
	{
		if (msg.item)
		{
			_mtpTarget = msg.item;
			_mtpTargetTransform = msg.item.transform;
		}
		else
		{
			_mtpTarget = null;
			_mtpTargetTransform = null;
		}
	}
	
	/// <summary>
	/// Passes the release target on as a selection; a null target clears the current one.
	/// </summary>
	public virtual void _OnPickupBtnRelease(MessageOnPickupBtnRelease msg)
	{
		new MessageOnItemSelect(msg.target);
	}
	
	/// <summary>
	/// Re-reads the control mode; Update needs the new mode to have an entry in the speed tables.
	/// </summary>
	public virtual void _ChangeOption(MessageChangeOption msg)
	{	
		_control = Managers.GetApp().GetControl();
		Managers.GetGUI().SyncMainFingerWithWorldPosition(thisTransform.position);
	}	
	
	public virtual void _SetStateJoystick(MessageSetStateJoystick msg)
	{
		_factorJoystick = msg.factor;
	}
	#endregion
}
