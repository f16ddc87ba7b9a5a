/*
 * Drives the propeller sprite through three states. Idle goes to start with the "start" animation,
 * start goes to fly when that animation completes, and fly returns to idle with the "stop"
 * animation. While in fly, "rotate" is advanced every frame. A trigger contact during fly spawns
 * or moves a pooled spark at an estimated contact point and refreshes a short lifetime. Update
 * despawns the spark once that lifetime has run out.
 */
using UnityEngine;
using System;
using PathologicalGames;

[Serializable]
[AddComponentMenu("Black Fox/Game/Propeller Handler")]
public class PropellerHandlerRunner : MonoBehaviour
{
  [Serializable]
  public enum State
  {
    idle,
    start,
    fly
  }

  [Serializable]
  public class Sounds
  {
    public AudioClip spark;
  }

  public Sounds sounds;
  public Transform spark;

  public float sparkYDelta = 0.2f;

  public float speedRotate = 1.0f;
  private float speedRotateValue = 1.0f;
  private float spVelocity;

  private Transform thisTransform;
  private Collider thisCollider;

  private SoundObject soundObject;
  private PackedSprite sprite;

  /// <summary>
  /// Awake sets this to fly, so the first StopRotation call is accepted.
  /// </summary>
  private State state;

  /// <summary>
  /// Every OnTriggerStay with a hit resets the lifetime to 0.15 s. After contact ends, Update
  /// counts it below zero and then despawns the spark.
  /// </summary>
  float _sparkTTLMax = 0.15f;
  float _sparkTTL;

  Transform _sparkTransform;
  GameObject _sparkGameObject;

  public new void Awake()
  {
    thisTransform = transform;
    thisCollider = collider;

    soundObject = GetComponent<SoundObject>();

    sprite = GetComponent<PackedSprite>();
    state = State.fly;
  }


  public virtual void Update()
  {
    Fly();

    // TTL отвечает за зацикленность искры/визуального эффекта.
    if (_sparkTTL < 0)
    {
      // Despawns only a spark that exists and is still active. The lifetime stays negative until
      // the next hit.
      if (_sparkTransform != null && _sparkGameObject.activeSelf)
      {
        PoolManager.Pools["Particles"].Despawn(_sparkTransform);
      }
    }
    else
      _sparkTTL -= Time.deltaTime;
  }

  /// <summary>
  /// Plays the given frame and pauses on it, which shows a still pose.
  /// </summary>
  protected virtual void PoseAnim(PackedSprite sprite, string name, int index)
  {
    sprite.PlayAnim(name, index);
    sprite.PauseAnim();
  }
  /// <summary>
  /// Стоп. Лапки отпускает пропеллер сразу.
  /// </summary>
  public virtual void StopRotation()
  {
    // Works only from fly. A stop that arrives during start is ignored.
    if (state != State.fly) return;
    state = State.idle;

    sprite.PlayAnim("stop");
  }
  /// <summary>
  /// Стоп сразу.
  /// </summary>
  public virtual void StopRotationImmediate()
  {
    if (state != State.fly) return;
    state = State.idle;

    UVAnimation anim = sprite.GetAnim("stop");
    // Poses the last frame of "stop", which skips the animation.
    this.PoseAnim(sprite, "stop", anim.GetFrameCount() - 1);
  }
  public virtual void StartRotation()
  {
    // Works only from idle. The completion delegate moves the state to fly and then clears itself,
    // so later animations do not trigger it again.
    if (state != State.idle) return;
    state = State.start;

    sprite.SetAnimCompleteDelegate(delegate { StartRotationComplete(); });
    sprite.PlayAnim("start");
  }
  private void StartRotationComplete()
  {
    sprite.SetAnimCompleteDelegate(null);

    state = State.fly;
  }
  private void Fly()
  {
    if (state != State.fly) return;

    sprite.DoAnim("rotate");
  }

  public virtual void OnTriggerStay(Collider other)
  {
    if (state != State.fly) return;

    Vector3 sparkPosition = GetPositionSpark(thisCollider.bounds.center, other.bounds.center);

    // A new spark is spawned only when there is none or the last one has been despawned and made
    // inactive. Otherwise the existing spark is only moved.
    if (_sparkTransform == null || (_sparkTransform != null && !_sparkGameObject.activeSelf)) 
    if (spark != null)
    {
      _sparkTransform = PoolManager.Pools["Particles"].Spawn(spark, sparkPosition, Quaternion.identity);
      _sparkGameObject = _sparkTransform.gameObject;
    }
    if (_sparkTransform != null)
      _sparkTransform.position = sparkPosition;

    // A zero position means neither ray hit. The lifetime is then set to 0 so the spark expires on
    // the following frames. The sound repeats on every frame that has a hit.
    if (sparkPosition != Vector3.zero)
    {
      if (sounds.spark != null)
        ManagersRunner.GetSound().DoAudio(SoundType.Sfx, sounds.spark, thisTransform);

      _sparkTTL = _sparkTTLMax;
    }
    else
      _sparkTTL = 0;
  }

  private Vector3 GetPositionSpark(Vector3 propeller, Vector3 other)
  {
    // The signs point from the propeller toward the other collider. Rays 1 unit long test the side
    // facing it, and upward only when it is higher. If both rays hit, the spark goes to a corner
    // at 0.9 of the half width and 0.6 of the half height. With half size (0.5, 0.5) and the other
    // collider up and to the right, that is x + 0.45 and y + 0.2 + 0.3. The spark's z is just in
    // front of the other collider.
    float xSign = Mathf.Sign(other.x - propeller.x);
    float ySign = Mathf.Sign(other.y - propeller.y);

    Vector3 halfSize = thisCollider.bounds.size / 2;

    RaycastHit hitX = new RaycastHit();
    RaycastHit hitY = new RaycastHit();

    bool cHitX;
    bool cHitY = false;

    Vector3 res = Vector3.zero;

    if (propeller.y < other.y)
      cHitY = Physics.Raycast(propeller, Vector3.up, out hitY, 1);

    if (propeller.x > other.x)
      cHitX = Physics.Raycast(propeller, Vector3.left, out hitX, 1);
    else
      cHitX = Physics.Raycast(propeller, Vector3.right, out hitX, 1);

    if (cHitX && cHitY != false)
      res = new Vector3(propeller.x + halfSize.x * xSign * 0.9f, propeller.y + sparkYDelta + halfSize.y * ySign * 0.6f, other.z - 0.1f);
    else if (cHitX)
      res = new Vector3(propeller.x + halfSize.x * xSign, propeller.y + sparkYDelta, other.z - 0.1f);
    else if (cHitY)
      res = new Vector3(propeller.x, propeller.y + sparkYDelta + halfSize.y * ySign, other.z - 0.1f);

    return res;
  }
  public new void Main()
  {

  }
}
