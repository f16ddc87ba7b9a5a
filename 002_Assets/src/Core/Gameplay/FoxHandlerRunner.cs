/*
 * Moves the fox every frame while the app is in play. A touch or a held left mouse button pushes
 * it up; otherwise it goes down. The camera's offset from the fox steers it sideways. That input
 * direction is scaled, added to the rigidbody velocity, damped by `energy`, capped at a top speed,
 * and turned into a sideways tilt. Catch, drop and score handlers set `cargoSpeed`, which changes
 * the vertical speeds. Each frame the propeller animation is started or stopped from the AI's
 * standing state. Awake must run first, because Update and isCollision use the references it
 * caches.
 */
using UnityEngine;
using System.Linq;
using System;

[Serializable]
[AddComponentMenu("Black Fox/Game/Fox Handler")]
public class FoxHandlerRunner : MonoBehaviour
{
  static private float _maxSpeedSmoothDamp = 2.0f;
  private float _maxSpeedCoof = 1.0f;
  private float _maxSpeedCoofVelocity;

  static private float _maxSpeedCoofJoy2 = 0.8f;
  static private float _maxTimeCoofJoy2 = 2.0f;

  private CounterCollision[] _collisionCounters;

  public float speedMax = 25.0f;
  public float energy = 0.975f;
  public float angleMax = 45.0f;
  public float playerSpeedYUp = 0.5f;
  public float playerSpeedYDown = 0.5f;
  private float minThresholdAngle;
  private float maxThresholdAngle;
  private float baseMinThresholdAngle = 20.0f;
  private float baseMaxThresholdAngle = 45.0f;

  static private float keySpeedMax = 1.0f;

  public static float thresholdMTP;
  public static Vector2 speedSlider;
  public static Vector2 speedSliderVelocity;
  public static Vector2 dirSlider;
  public static Vector2 distSlider;
  public static float timeSlider;
  public static float intevalSlider;
  public static float intevalSlider2;
  public static Vector2 distSliderS;
  public static float timeSliderS;
  public static Vector2 dirSliderS;
  public static Vector2 distSliderV;
  public static float timeSliderV;
  public static Vector2 dirSliderV;
  public static bool beforeIsDragJoystick;

  public static float distSlowDownMTP = 3.0f;
  public static float freeRunningMTP = 0.1f;
  public static float mtpSwipeMinVelocity = 200.0f;
  public static float mtpSwipeMinDist = 15.0f;
  public static float sizeDieZone = 0.2f;
  public static float radiusDiscreteCount = 3.0f;
  public static float angleDiscreteCount = 8.0f;
  public static float sliderSensitivity = 0.6f;
  public static float sliderSpeedDown = 1.0f;
  public static float deadZoneSlider = 1.0f;

  public virtual Vector3 GetDir()
  {
    return dir;
  }
  public virtual float GetMaxSpeedCoof()
  {
    return _maxSpeedCoof;
  }

  static private float speedKey = 1.0f;

  private Vector3 dir;
  private Rigidbody thisRigidbody;
  private Transform thisTransform;
  private Camera thisCamera;
  
  private float cargoSpeed;

  private FoxAIRunner foxAI;
  private PropellerHandlerRunner propellerHandler;

  private Vector2 _factorJoystick = Vector2.zero;

  static private float _mtpDoubleTapSpeedCoof = 1.5f;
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

  Vector2 dirKey = Vector2.zero;

  bool _useMtpDoubleTapSpeedCoof;

  bool showDebugTempUI = false;

  /// <summary>
  /// Caches everything Update and isCollision need. The propeller is found by the scene path
  /// "Fox/Propeller", so that object must exist or Awake fails.
  /// </summary>
  public new void Awake()
  {
    dir = Vector3.zero;
    thisRigidbody = rigidbody;
    thisTransform = transform;
    thisCamera = Camera.main;

    foxAI = GetComponent<FoxAIRunner>();

    propellerHandler = GameObject.Find("Fox/Propeller").GetComponent<PropellerHandlerRunner>();

    _collisionCounters = transform.GetComponentsInChildren<CounterCollision>();
  }
  public new void Start()
  {
    // Subscribes this component to the "ai", "hunt" and "ui" channels of the shared Messenger.
    Messenger.instance.Listen("ai", this);
    Messenger.instance.Listen("hunt", this);
    Messenger.instance.Listen("ui", this);
  }

  // логический центральный узел управления зверем

  /// <summary>
  /// Обновление передвижения зверя.
  /// </summary>
  public virtual void Update()
  {
    var app = ManagersRunner.GetApp();
    if (!app.isPlay) return;

    dir = Vector3.zero;
    float factorX = 0, factorY = 0;

    // The input vector is normalized only when it is longer than 1. For example, (0.5, 1) has
    // squared length 1.25 and is normalized, while shorter vectors keep their length.
    dir = UpdateSingleTouch();
    if (dir.sqrMagnitude > 1) dir.Normalize();

    factorX = 1;
    // Cargo makes descending faster and climbing slower. With both base speeds at 0.5 and
    // cargoSpeed 0.7, down becomes 0.5 + 0.35 = 0.85 and up becomes 0.5 - 0.35 = 0.15.
    if (dir.y < 0)
    {
      factorY = playerSpeedYDown;
      factorY += factorY * cargoSpeed;
    }
    else if (dir.y > 0)
    {
      factorY = playerSpeedYUp;
      factorY -= factorY * cargoSpeed;
    }

    dir.x = dir.x * factorX;
    dir.y = dir.y * factorY;

    // Both steps are scaled by deltaTime*100, so one step at 100 fps adds exactly dir. With energy
    // 0.975 and deltaTime 0.02, velocity is multiplied by 1 - 0.025*2 = 0.95.
    thisRigidbody.velocity += dir * Time.deltaTime * 100;
    thisRigidbody.velocity *= 1 - (1 - energy) * Time.deltaTime * 100;

    // The squared lengths are compared, and velocity is rescaled to speedMax*_maxSpeedCoof (25 by
    // default) only when it exceeds that.
    if (thisRigidbody.velocity.sqrMagnitude > Mathf.Pow(speedMax * _maxSpeedCoof, 2))
      thisRigidbody.velocity = thisRigidbody.velocity.normalized * (speedMax * _maxSpeedCoof);

    // The tilt uses plain speedMax, ignoring the coefficient. An x velocity of 25 gives -45
    // degrees. Only the z Euler angle is replaced.
    float angle = -(thisRigidbody.velocity.x / speedMax) * angleMax;
    Quaternion rotation = thisRigidbody.rotation;
    Vector3 eulerAngles = rotation.eulerAngles;
    eulerAngles.z = angle;
    rotation.eulerAngles = eulerAngles;
    thisRigidbody.rotation = rotation;

    PropellerUpdate();
  }
  /// <summary>
  /// Propeller update.
  /// </summary>
  public virtual void PropellerUpdate()
  {
    // Called every frame. The propeller methods ignore calls made in the wrong state, so repeating
    // them is harmless.
    if (foxAI.IsStand())
      propellerHandler.StopRotation();
    else
      propellerHandler.StartRotation();
  }

  /// <summary>
  /// Update the single touch.
  /// </summary>
  private Vector3 UpdateSingleTouch()
  {
    // The sideways term is the camera's speedX times its x offset divided by 10. With the camera 5
    // units to the right and speedX 2, res.x is 1.
    float maxDistance = 10;

    Vector3 res = new Vector3();
    if (Input.touches.Length > 0 || Input.GetMouseButton(0))
      res.y = 1;
    else
      res.y = -1;

    Vector3 toCamera = ManagersRunner.GetCamera().transform.position - thisTransform.position;
    res.x = ManagersRunner.GetCamera().speedX * (toCamera.x / maxDistance);

    // While any collision counter reports contact, sideways input is dropped and only vertical
    // movement remains.
    if (isCollision)
      res.x = 0;
    return res;
  }

  /// <summary>
  /// Выполняется проверка столкновений. Зверь окружен коллайдерами.
  /// Возможно зверя не выпустят из зоны ограничения передвижения.
  /// </summary>
  public virtual bool isCollision
  {
    get
    {
      // With no CounterCollision children, Any returns false.
      return _collisionCounters.Any(x => x.isContact);
    }
  }

  // Вызывается когда зверь добрался до добычи.
  public virtual void _OnCatchPrey(MessageOnCatchPrey msg)
  {
    // A null prey leaves cargoSpeed unchanged. Otherwise cargoSpeed is the mass ratio: a prey of
    // mass 2 and a hunter of mass 4 give 0.5. A prey as heavy as or heavier than the hunter gives
    // 0.7.
    if (msg.prey == null) return;

    float preyMass = msg.prey.GetComponent<Rigidbody>().mass;
    float hunterMass = msg.hunter.GetComponent<Rigidbody>().mass;

    if (preyMass < hunterMass)
      cargoSpeed = preyMass / hunterMass;
    else
      cargoSpeed = 0.7f;
  }

  /// <summary>
  /// Выполняется сброс добычи.
  /// </summary>
  public virtual void _OnDropPrey(MessageOnDropPrey msg)
  {
    // Dropping the prey removes the vertical speed change.
    cargoSpeed = 0;
  }

  /// <summary>
  /// Выполняется зачет жертвы.
  /// </summary>
  public virtual void _OnScorePrey(MessageOnScorePrey msg)
  {
    cargoSpeed = 0;
  }

  /// <summary>
  /// Выполняется отпускание кнопки подбора добычи/коллекционирования.
  /// </summary>
  public virtual void _OnPickupBtnRelease(MessageOnPickupBtnRelease msg)
  {
    // The new MessageOnItemSelect is not stored, so whatever its constructor does is this
    // handler's entire effect.
    new MessageOnItemSelect(msg.target);
  }

  public new void Main()
  {
  }
}
