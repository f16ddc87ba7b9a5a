/*
 * Runs a duck's behaviour as a state machine. The MakeDecision coroutine picks or applies a state
 * at timed intervals, Update runs that state's per-frame action, and the message handlers force
 * new states through RestartDecision when the duck is hunted, caught, dropped or scored. Manual
 * mode stops the decision loop after its current pass, and semiauto mode keeps the forced state
 * for one step before random choices resume. A dive runs from Dive through the DiveComplete
 * animation callback into Hide, which ends by switching back to swim; diveState, diveDepth and
 * hideTimer carry that sequence between frames and are reset when the duck is caught.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[Serializable]
[AddComponentMenu("Black Fox/Game/AI/Duck AI")]
public partial class DuckAI : AnimalAI
{
  [Serializable]
  public enum PredefinedBehaviour { random, moveOnly, moveAndPlume, standAndPlume, standPlumeAndTurn }

  [Serializable]
  public enum DiveState { none, start, process, end }

  public PredefinedBehaviour behaviour;
  public Sounds sounds;
  public float maxHideTime;
  public float hideObserveAngle;
  public float hideObserveDistance;
  public float diveForce;

  private DiveState diveState;
  private float diveDepth;
  private float hideTimer;
  private Transform hunterTransform;

  /// <summary>
  /// Default tuning values; values serialized on the component replace them after construction.
  /// </summary>
  public DuckAI()
  {
    maxHideTime = 3;
    hideObserveAngle = 90;
    hideObserveDistance = 6;
    diveForce = 3;
    behaviour = PredefinedBehaviour.random;
    sounds = new Sounds();
  }

  public override void Awake ()
  {
    base.Awake ();

    // The speed multiplier follows the inherited panicLevel, so it is set before the first
    // decision.
    SetSpeedMultiplier ();

    hideTimer = 0;
    // Needs an object tagged "Fox" in the scene; Hide measures the hunter's position from this
    // transform.
    hunterTransform = GameObject.FindWithTag ("Fox").transform;
    diveState = DiveState.none;
  }

  public override void Start ()
  {
    Messenger.instance.Listen ("hunt", thisGameObject);
    Messenger.instance.Listen ("ai", thisGameObject);
    Messenger.instance.Listen ("physics", thisGameObject);

    // Scales the sprite by a random factor from 1 to 1.2, so ducks differ slightly in size.
    float size = UnityEngine.Random.Range (1f, 1.2f);
    sprite.SetSize (sprite.width * size, sprite.height * size);

    StartCoroutine ("MakeDecision");
  }

  public override void Update ()
  {
    // Nothing moves or animates while the app is not in play mode.
    if (!Managers.GetApp ().isPlay) return;
    
    if (useGroundPlacement) PlaceOnGround ();

    ProduceNoise ();
    DetectWater ();

    switch (state) {
      case AIState.idle:
        Stand ();
        break;

      case AIState.move:
        Move (moveDirection);
        break;

      case AIState.run:
        Move (moveDirection);
        break;

      case AIState.plume:
        Plume ();
        break;

      case AIState.cargo:
        Cargo ();
        break;

      case AIState.stand:
        Stand ();
        break;

      case AIState.fly:
        Fly ();
        break;

      case AIState.swim:
        Move (moveDirection);
        break;

      case AIState.dive:
        Dive ();
        break;

      case AIState.hide:
        Hide ();
        break;

      case AIState.inside:
        Inside ();
        break;
    }
  }

  public override void FixedUpdate ()
  {
    // timeStepTimer counts time elapsed in the current decision step; Move compares it with
    // timeStep to end a run.
    if (isMakingDecision) timeStepTimer += Time.deltaTime;
  }

  protected override IEnumerator MakeDecision ()
  {
    // Each pass chooses or applies a state, runs its one-off setup in the switch below, then waits
    // timeStep seconds.
    while (isMakingDecision) {
      if (decisionMode == DecisionMode.auto) {
        AIState randomState = default(AIState);
        List<AIState> states = new List<AIState> ();
        switch (behaviour) {
          case PredefinedBehaviour.random:
            states.Add (AIState.move);
            states.Add (AIState.stand);
            states.Add (AIState.plume);
            states.Add (AIState.turn);
            // The integer Range excludes its upper bound, so each listed state is equally likely.
            randomState = states [UnityEngine.Random.Range (0, states.Count)];
            break;

          case PredefinedBehaviour.moveOnly:
            randomState = AIState.move;
            break;

          case PredefinedBehaviour.moveAndPlume:
            states.Add (AIState.move);
            states.Add (AIState.plume);
            randomState = states [UnityEngine.Random.Range (0, states.Count)];
            break;

          case PredefinedBehaviour.standAndPlume:
            states.Add (AIState.stand);
            states.Add (AIState.plume);
            randomState = states [UnityEngine.Random.Range (0, states.Count)];
            break;

          case PredefinedBehaviour.standPlumeAndTurn:
            states.Add (AIState.stand);
            states.Add (AIState.plume);
            states.Add (AIState.turn);
            randomState = states [UnityEngine.Random.Range (0, states.Count)];

            break;
        }

        // In auto mode every random state lasts between 3 and 5 seconds.
        float randomTimeStep = UnityEngine.Random.Range (3f, 5f);

        SetState (randomState);
        timeStep = randomTimeStep;
      }
      else if (decisionMode == DecisionMode.semiauto) {
        // Semiauto keeps the state and timeStep set by RestartDecision for one step, then returns
        // to random choices on the next pass.
        decisionMode = DecisionMode.auto;
      }
      else if (decisionMode == DecisionMode.manual) {
        // Clearing the flag ends the loop after this pass, so a manually forced state stays until
        // a handler restarts decisions.
        isMakingDecision = false;
      }

      // One-off setup for the state now in force; states without a case get only their per-frame
      // action from Update.
      switch (state) {
        case AIState.move:
          panicLevel = PanicType.low;
          SetSpeedMultiplier ();
          break;

        case AIState.run:
          panicLevel = PanicType.high;
          SetSpeedMultiplier ();
          break;

        case AIState.turn:
          ChangeDirection ();
          break;

        case AIState.alert:
          StartCoroutine_Auto (Alert ());
          break;

        case AIState.damp:
          Damp ();
          break;

        case AIState.cargo:
          CargoBegin ();
          break;

        case AIState.swim:
          panicLevel = PanicType.medium;
          SetSpeedMultiplier ();
          break;

        default:
          break;
      }

      // Resetting the timer here starts the count for the new step before the wait.
      timeStepTimer = 0;

      yield return new WaitForSeconds (timeStep);
    }
  }

  public override void Move (DirectionType d)
  {
    // Maps the direction to a sign along the transform's right axis; any other direction gives 0,
    // so the duck stays in place.
    int directionValue;
    if (d == DirectionType.left)
      directionValue = -1;
    else if (d == DirectionType.right)
      directionValue = 1;
    else
      directionValue = 0;

    // Pit checks run only on land movement, not while swimming.
    if (state == AIState.move || state == AIState.run) DetectPits ();
    DetectObstacles ();

    // Movement pauses while the turn animation plays, so the duck does not slide while turning.
    if (sprite.IsAnimating () && sprite.GetCurAnim ().name == "turn")
      return;

    if (state == AIState.move || state == AIState.run || state == AIState.swim) {
      Vector3 movement = thisTransform.right * moveSpeed * directionValue * speedMultiplier;
      thisRigidbody.MovePosition (thisRigidbody.position + movement * Time.deltaTime);
      Debug.DrawLine (thisRigidbody.position, thisRigidbody.position + movement, Color.yellow);
    }

    if (state == AIState.move) {
      DoAudio (sounds.move);
      sprite.DoAnim ("walk");
    }
    else if (state == AIState.run) {
      DoAudio (sounds.run);
      sprite.DoAnim ("run");

      // Ends a run just before its step expires. Example: timeStep 2, alertRunningTime 2 and
      // timeStepTimer 1.95 leave 0.05 s, which is under 0.1, so the duck switches to damp.
      if ((timeStep >= alertRunningTime) && ((timeStep - timeStepTimer) < 0.1f))
        RestartDecision (AIState.damp, 0, DecisionMode.manual);
    }
    else if (state == AIState.swim) {
      sprite.DoAnim ("swim");
      CancelAnxiety (PanicType.medium);
    }

    CorrectDirection (d);
  }

  public override void Inside ()
  {
    sprite.DoAnim ("stand");
  }

  public override void Stand ()
  {
    // Lets any other running animation finish before the stand animation starts.
    if (sprite.IsAnimating () && sprite.GetCurAnim ().name != "stand")
      return;

    sprite.DoAnim ("stand");
  }

  public override void Fly ()
  {
    base.Fly ();

    DoAudio (sounds.fly);
  }

  public override void Plume ()
  {
    sprite.DoAnim ("plume");
  }

  public override IEnumerator Alert ()
  {
    DoAudio (sounds.alert);
    sprite.DoAnim ("alert");

    // If the duck is caught during this wait, the state is cargo and the run below is skipped.
    yield return new WaitForSeconds (alertWaitingTime);
    
    if (state != AIState.cargo)
      RestartDecision (AIState.run, alertRunningTime, DecisionMode.semiauto);
  }

  public override void Dive ()
  {
    // The first dive frame sets the target depth and registers DiveComplete to advance the dive
    // phases when each animation finishes.
    if (diveState == DiveState.none) {
      RaycastHit hit = new RaycastHit ();

      // Depth is half the distance from the water surface down to whatever the body would hit
      // within 10 units. Example: surface at y 5 and hit at y 1 give a depth of 2. If nothing is
      // hit, the depth is a fixed 2. waterBounds must already be set by _OnWaterZoneEnter.
      if (thisRigidbody.SweepTest(Vector3.down, out hit, 10f))
        this.diveDepth = (waterBounds.max.y - hit.point.y) * 0.5f;
      else
        this.diveDepth = 2f;

      this.diveState = DiveState.start;
      sprite.SetAnimCompleteDelegate (completedSprite => DiveComplete ());
    }
    else if (diveState == DiveState.start) {
      sprite.DoAnim ("dive_start");
    }
    else if (diveState == DiveState.process) {
      sprite.DoAnim ("dive");
    }
    else if (diveState == DiveState.end) {
      sprite.DoAnim ("dive_end");
    }

    // A constant downward speed of diveForce is applied every frame in every phase.
    thisRigidbody.velocity = new Vector3 (thisRigidbody.velocity.x, -this.diveForce, thisRigidbody.velocity.z);

    // Diving continues while the collider's centre is no deeper than diveDepth below the surface
    // and its half-height fits within it; otherwise the phase becomes end.
    if (waterBounds.max.y - thisCollider.bounds.center.y <= diveDepth &&
      thisCollider.bounds.extents.y <= diveDepth)
      return;

    this.diveState = DiveState.end;
  }

  /// <summary>
  /// Called when each dive animation completes. Start moves to process; end hands control to Hide
  /// and clears the callback, the vertical speed and the dive data.
  /// </summary>
  private void DiveComplete ()
  {
    if (diveState == DiveState.start) {
      this.diveState = DiveState.process;
    }
    else if (diveState == DiveState.end) {
      this.RestartDecision (AIState.hide, 0, DecisionMode.manual);

      // Density stays at 1 while hiding and is restored to originalDensity when Hide returns the
      // duck to swimming.
      this.levelObject.density = 1;
      thisRigidbody.velocity = new Vector3 (thisRigidbody.velocity.x, 0f, thisRigidbody.velocity.z);
      sprite.SetAnimCompleteDelegate (null);
      this.diveState = DiveState.none;
      this.diveDepth = 0;
    }
  }

  public override void Hide ()
  {
    sprite.DoAnim ("hide");

    hideTimer += Time.deltaTime;
    // Checks whether the hunter lies within the hideObserveAngle sector up to hideObserveDistance
    // around the up axis.
    bool hunterInSight = Math.CheckSector (thisTransform.position, hunterTransform.position, hideObserveAngle, hideObserveDistance, Vector3.up);

    if (!hunterInSight && (hideTimer > maxHideTime)) {
      hideTimer = 0;
      levelObject.density = levelObject.originalDensity;
      SetState (AIState.swim);
    }
    else if (hideTimer > maxHideTime) {
      hideTimer = 0;
    }
  }

  public override void CargoBegin ()
  {
    DoAudio (sounds.catched);
  }

  public override void Cargo ()
  {
    sprite.DoAnim ("fly");
  }

  public override void _OnHunt (MessageOnHunt msg)
  {
    // Every handler ignores messages aimed at other animals.
    if (thisGameObject != msg.prey) return;
    // A duck that is already fleeing, hidden or carried does not react to a new hunt.
    if (state == AIState.alert ||
      state == AIState.run ||
      state == AIState.fly ||
      state == AIState.dive ||
      state == AIState.hide ||
      state == AIState.cargo) return;

    if (state == AIState.swim) {
      // On water the duck dives instead of raising an alert.
      RestartDecision (AIState.dive, 0, DecisionMode.manual);

      return;
    }

    RaycastHit leftHit = new RaycastHit ();
    // Casts rays to both sides to find the side with more open space; a miss counts as infinite
    // distance.
    Physics.Raycast (thisTransform.position, -thisTransform.right, out leftHit, Mathf.Infinity);
    float distanceLeft = leftHit.collider != null ? leftHit.distance : Mathf.Infinity;

    RaycastHit rightHit = new RaycastHit ();
    Physics.Raycast (thisTransform.position, thisTransform.right, out rightHit, Mathf.Infinity);
    float distanceRight = rightHit.collider != null ? rightHit.distance : Mathf.Infinity;

    // When a hunter is present, the duck faces the side with more room. Equal distances leave its
    // direction unchanged.
    if (msg.hunter && (distanceLeft > distanceRight)) 
      ChangeDirection (DirectionType.left, false); 
    else if (msg.hunter && (distanceLeft < distanceRight)) 
      ChangeDirection (DirectionType.right, false);

    RestartDecision (AIState.alert, 0, DecisionMode.manual);
  }

  public override void _OnCatchPrey (MessageOnCatchPrey msg)
  {
    if (thisGameObject != msg.prey) return;

    // Clears dive and hide data so a duck caught mid-dive does not resume diving after it is
    // dropped.
    this.diveState = DiveState.none;
    this.diveDepth = 0;
    hideTimer = 0;
    levelObject.density = levelObject.originalDensity;
    grounded = false;
    panicLevel = PanicType.low;
    RestartDecision (AIState.cargo, 0, DecisionMode.manual);
    
    ProduceFeathers ();
  }

  public override void _OnDropPrey (MessageOnDropPrey msg)
  {
    if (thisGameObject != msg.prey) return;

    RestartDecision (AIState.fly, 0, DecisionMode.manual);
  }

  public override void _OnCheckpointEnter (MessageOnCheckpointEnter msg)
  {
    if (thisGameObject != msg.prey) return;

    // Scoring happens only while the duck is being carried. It plays the score sound, raises a
    // score message with scoreItem's value and destroys the duck.
    if (state == AIState.cargo) {
      Managers.GetSound().PlayAudioAtPoint(SoundType.Sfx, sounds.score, thisCollider.bounds.center);
      new MessageOnScorePrey(msg.prey, msg.hunter, scoreItem.score);

      ProduceFeathers();
      ProduceSparkle();

      Destroy (msg.prey);
    }
  }

  public override void _OnPhysicDisturbComplete (MessageOnPhysicDisturbComplete msg)
  {
    if (thisGameObject != msg.target) return;

    // Once a physics push ends during flight, the panic level falls back to low.
    if (state == AIState.fly)
      panicLevel = PanicType.low;
  }

  public override void _OnWaterZoneEnter (MessageOnWaterZoneEnter msg)
  {
    if (thisGameObject != msg.gameObject) return;

    inWater = true;
    // Keeps the water's bounds; Dive and its depth check measure from their top.
    waterBounds = msg.waterCollider.bounds;
  }

  public override void _OnWaterZoneExit (MessageOnWaterZoneExit msg)
  {
    if (thisGameObject != msg.gameObject) return;

    inWater = false;
  }

  public override void Main ()
  {
  }

  #region Nested type: Sounds

  /// <summary>
  /// Audio clips used for each action. Clips are played through DoAudio, except score, which plays
  /// at the duck's position when it is scored.
  /// </summary>
  [Serializable]
  public class Sounds
  {
    public AudioClip move;
    public AudioClip run;
    public AudioClip fly;
    public AudioClip alert;
    public AudioClip catched;
    public AudioClip score;
  }

  #endregion
}
