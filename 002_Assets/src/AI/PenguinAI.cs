/*
 * Drives a penguin prey creature as a state machine. A coroutine picks states on a timer, Update
 * runs the per-frame behaviour for the current state (animation, movement and sound), and message
 * handlers for hunt, catch, drop, checkpoint and slide-zone events force state changes through
 * RestartDecision. Sliding is a nested state machine (start, process, boost) held in slideState,
 * slideTimer and slideVector. It is set up by _OnSlideZoneEnter and advanced by Slide, the
 * sprite's animation-complete callback and SlideConditionCheck. While sliding, the object is
 * retagged and given the slide physics material; both are restored when its speed drops.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
[AddComponentMenu("Studio/Game/AI/Penguin AI")]
public partial class PenguinAI : AnimalAI {
    //  settings
    [Serializable]
    public class Sounds {
        public AudioClip move;
        public AudioClip run;
        public AudioClip fly;
        public AudioClip alert;
        public AudioClip catched;
        public AudioClip score;
    }
    [Serializable]
    public class Materials {
        public PhysicMaterial standart;
        public PhysicMaterial slide;
    }
    [Serializable]
    public enum PredefinedBehaviour { random, moveOnly, moveAndDance, standAndDance, standDanceAndTurn }
    [Serializable]
    public enum SlideState { start, process, boost }

    public PredefinedBehaviour behaviour;
    public Sounds sounds;
    public Materials physicMaterials;
    /// <summary>
    /// After minSlideTime seconds of sliding, a speed below minSlideSpeed ends the slide;
    /// minSlideTime also gates ram messages on collision.
    /// </summary>
    public float minSlideSpeed;
    public float minSlideTime;
    public GameObject secondaryOpticZone;

    private SlideState slideState;
    private float slideTimer;
    /// <summary>
    /// Impulse taken from the last accepted slide zone, applied once at slide start and once on
    /// each boost.
    /// </summary>
    private Vector3 slideVector;

    // public:
    public PenguinAI() {
        //  default settings
        minSlideSpeed = 20;
        minSlideTime = 1;
        behaviour = PredefinedBehaviour.random;
        sounds = new Sounds();
        physicMaterials = new Materials();
    }

    public override void Awake() {
        base.Awake();
        SetSpeedMultiplier();
        slideState = SlideState.start;
    }
    
    public override void Start() {
        // Subscribes this object to the hunt, ai and physics channels of Messenger.
        Messenger.instance.Listen("hunt", thisGameObject);
        Messenger.instance.Listen("ai", thisGameObject);
        Messenger.instance.Listen("physics", thisGameObject);
        // A uniform random scale between 1.0 and 1.1, so penguins differ slightly in size; ratio
        // 1.05 turns a 100x80 sprite into 105x84.
        float ratio = UnityEngine.Random.Range(1f, 1.1f);
        sprite.SetSize(sprite.width * ratio, sprite.height * ratio);
        StartCoroutine("MakeDecision");
    }

    public override void Update() {
        if (!Managers.GetApp().isPlay) return;
        // Ground snapping is skipped while sinking.
        if (useGroundPlacement && state != AIState.sink) { PlaceOnGround(16f); }
        UpdateOpticZonesActivity();
        // Only states with a per-frame action are listed; turn, alert and damp act once in
        // MakeDecision or the Alert coroutine, so Update does nothing for them.
        switch (state) {
            case AIState.idle:
                Stand();
                break;
            case AIState.move:
                Move(moveDirection);
                break;
            case AIState.run:
                Move(moveDirection);
                break;
            case AIState.dance:
                Dance();
                break;
            case AIState.cargo:
                Cargo();
                break;
            case AIState.stand:
                Stand();
                break;
            case AIState.fly:
                Fly();
                break;
            case AIState.inside:
                Inside();
                break;
            case AIState.slide:
                Slide();
                break;
        }
    }

    public override void FixedUpdate() {
        // timeStepTimer counts time spent in the current decision step; Move compares it with
        // timeStep to end an alert run.
        if (isMakingDecision) timeStepTimer += UnityEngine.Time.deltaTime;
    }

    /// <summary>
    /// Each pass handles one decision mode. In auto it draws a state from the behaviour's list and
    /// a 3 to 5 second step. In semiauto it keeps the state set by RestartDecision for one step,
    /// then switches to auto. In manual it keeps the state and ends the loop after this step. The
    /// state's one-time entry action then runs, timeStepTimer resets, and the coroutine waits
    /// timeStep.
    /// </summary>
    protected override IEnumerator MakeDecision() {
        while (isMakingDecision) {
            switch (decisionMode) {
                case DecisionMode.auto:
                    // The enum's zero value; every behaviour case overwrites it.
                    var randomState = new AIState();
                    var states = new List<AIState>();
                    switch (behaviour) {
                        case PredefinedBehaviour.random:
                            states.Add(AIState.move);
                            states.Add(AIState.stand);
                            states.Add(AIState.dance);
                            states.Add(AIState.turn);
                            // The integer Random.Range excludes its upper bound, so each of the
                            // four states is equally likely.
                            randomState = states[UnityEngine.Random.Range(0, states.Count)];
                            break;
                        case PredefinedBehaviour.moveOnly:
                            randomState = AIState.move;
                            break;
                        case PredefinedBehaviour.moveAndDance:
                            states.Add(AIState.move);
                            states.Add(AIState.dance);
                            randomState = states[UnityEngine.Random.Range(0, states.Count)];
                            break;
                        case PredefinedBehaviour.standAndDance:
                            states.Add(AIState.stand);
                            states.Add(AIState.dance);
                            randomState = states[UnityEngine.Random.Range(0, states.Count)];
                            break;
                        case PredefinedBehaviour.standDanceAndTurn:
                            states.Add(AIState.stand);
                            states.Add(AIState.dance);
                            states.Add(AIState.turn);
                            randomState = states[UnityEngine.Random.Range(0, states.Count)];
                            break;
                    }
                    var randomTimeStep = UnityEngine.Random.Range(3.0f, 5.0f);
                    SetState(randomState);
                    timeStep = randomTimeStep;
                    break;
                case DecisionMode.semiauto:
                    decisionMode = DecisionMode.auto;
                    break;
                case DecisionMode.manual:
                    isMakingDecision = false;
                    break;
            }
            switch (state) {
                case AIState.move:
                    panicLevel = PanicType.low;
                    SetSpeedMultiplier();
                    break;
                case AIState.run:
                    panicLevel = PanicType.high;
                    SetSpeedMultiplier();
                    break;
                // turn changes direction once here and has no per-frame action.
                case AIState.turn:
                    ChangeDirection();
                    break;
                case AIState.alert:
                    StartCoroutine_Auto(Alert());
                    break;
                case AIState.damp:
                    Damp();
                    break;
                case AIState.cargo:
                    CargoBegin();
                    break;
                // Resetting the timer to 0 makes Slide take its first-frame branch and apply the
                // initial impulse.
                case AIState.slide:
                    slideTimer = 0;
                    slideState = SlideState.start;
                    break;
                default:
                    break;
            }
            timeStepTimer = 0;
            yield return new WaitForSeconds(timeStep);
        }
    }

    public override void Move(DirectionType d) {
        // -1 for left and +1 for right; any other direction gives 0, so the step below does not
        // translate.
        var direction = 0;
        if (d == DirectionType.left) direction = -1;
        else if (d == DirectionType.right) direction = 1;
        else direction = 0;
        DetectPits();
        DetectObstacles();
        // While the turn animation plays, the penguin skips movement, audio and direction
        // correction for the frame.
        if (sprite.IsAnimating() == true) if (sprite.GetCurAnim().name == "turn") return;
        if (state == AIState.move || state == AIState.run) {
            // The step is in units per second along local right and is scaled by deltaTime for
            // MovePosition; the debug line draws the unscaled per-second vector.
            var step = thisTransform.right * moveSpeed * direction * speedMultiplier;
            thisRigidbody.MovePosition(thisRigidbody.position + step * UnityEngine.Time.deltaTime);
            UnityEngine.Debug.DrawLine(thisRigidbody.position, thisRigidbody.position + step, UnityEngine.Color.yellow);
        }
        if (state == AIState.move) {
            DoAudio(sounds.move);
            sprite.DoAnim("walk");
        } else if (state == AIState.run) {
            DoAudio(sounds.run);
            sprite.DoAnim("run");
            // Only a run whose step lasts at least alertRunningTime, such as the one started by
            // Alert, ends here. It switches to damp in manual mode once less than 0.1 s of the
            // step remains; for example, timeStep 2 and timer 1.95 leave 0.05.
            if (timeStep >= alertRunningTime) if (timeStep - timeStepTimer < 0.1f) RestartDecision(AIState.damp, 0, DecisionMode.manual);
        }
        CorrectDirection(d);
    }

    public override void Inside() {
        sprite.DoAnim("stand");
    }

    public override void Stand() {
        sprite.DoAnim("stand");
    }

    public override void Fly() {
        base.Fly();
        DoAudio(sounds.fly);
    }

    public override void Dance() {
        sprite.DoAnim("dance");
    }

    /// <summary>
    /// Plays the alert and waits alertWaitingTime. Unless the penguin was caught or started sliding
    /// meanwhile, it then runs for alertRunningTime in semiauto mode.
    /// </summary>
    public override IEnumerator Alert() {
        DoAudio(sounds.alert);
        sprite.DoAnim("alert");
        yield return new WaitForSeconds(alertWaitingTime);
        if (state != AIState.cargo && state != AIState.slide) RestartDecision(AIState.run, alertRunningTime, DecisionMode.semiauto);
    }

    public override void Slide() {
        switch (slideState) {
            case SlideState.start:
                sprite.DoAnim("slide_start");
                // slideTimer is 0 only on the first start frame, so the completion callback, the
                // Immortal tag and the initial impulse happen once per slide; the timer keeps
                // counting through the intro.
                if (slideTimer == 0) {
                    sprite.SetAnimCompleteDelegate(delegate { SlideComplete(); });
                    thisGameObject.tag = "Immortal";
                    thisRigidbody.AddForce(slideVector, UnityEngine.ForceMode.Impulse);
                }
                slideTimer += UnityEngine.Time.deltaTime;
                break;
            case SlideState.boost:
                thisRigidbody.AddForce(slideVector, UnityEngine.ForceMode.Impulse);
                slideState = SlideState.process;
                break;
            case SlideState.process:
                sprite.DoAnim("slide");
                SlideConditionCheck();
                break;
        }
    }

    /// <summary>
    /// Animation-complete callback: when the intro animation finishes, it clears itself and moves
    /// the slide into process.
    /// </summary>
    private void SlideComplete() {
        switch (slideState) {
            case SlideState.start:
                sprite.SetAnimCompleteDelegate(null);
                slideState = SlideState.process;
                break;
        }
    }

    private void SlideConditionCheck() {
        slideTimer += UnityEngine.Time.deltaTime;
        // Compares squares to avoid a square root. With the defaults, the slide ends once
        // slideTimer exceeds 1 and sqrMagnitude falls below 400, and the standard material and
        // Prey tag are restored.
        if (slideTimer > minSlideTime) if (thisRigidbody.velocity.sqrMagnitude < minSlideSpeed * minSlideSpeed) {
            RestartDecision(AIState.idle);
            thisCollider.material = physicMaterials.standart;
            thisGameObject.tag = "Prey";
        }
    }

    public override void CargoBegin() {
        DoAudio(sounds.catched);
    }

    public override void Cargo() {
        sprite.DoAnim("fly");
    }

    protected override void UpdateOpticZonesActivity() {
        if (secondaryOpticZone != null) if (state == AIState.stand || state == AIState.dance) secondaryOpticZone.SetActive(true); else secondaryOpticZone.SetActive(false);
    }

    public override void OnCollisionEnter(UnityEngine.Collision collision) {
        // Sends a ram only while sliding past minSlideTime and only against objects not tagged
        // ground, compared case-insensitively.
        if (collision.gameObject.tag.ToLower() != "ground" && state == AIState.slide) if (slideTimer > minSlideTime) new MessageOnRam(thisGameObject, collision.gameObject);
    }

    public override void _OnHunt(MessageOnHunt msg) {
        // Reacts only to hunts aimed at this penguin, and not while it is already fleeing,
        // airborne, sliding or carried.
        if (thisGameObject != msg.prey) return;
        if (state == AIState.alert || state == AIState.run || state == AIState.fly || state == AIState.slide || state == AIState.cargo) return;
        var rayHit = new UnityEngine.RaycastHit();
        UnityEngine.Physics.Raycast(thisTransform.position, -thisTransform.right, out rayHit, Mathf.Infinity);
        // A ray that hits nothing counts as infinite distance.
        var distanceLeft = rayHit.collider != null ? rayHit.distance : Mathf.Infinity;
        UnityEngine.Physics.Raycast(thisTransform.position, thisTransform.right, out rayHit, Mathf.Infinity);
        var distanceRight = rayHit.collider != null ? rayHit.distance : Mathf.Infinity;
        // With a hunter present, the penguin faces the side with the farther obstacle; equal
        // distances, such as both infinite, keep the current direction.
        if (msg.hunter) if (distanceLeft > distanceRight) ChangeDirection(DirectionType.left, false); else if (distanceLeft < distanceRight) ChangeDirection(DirectionType.right, false);
        RestartDecision(AIState.alert, 0, DecisionMode.manual);
    }

    public override void _OnCatchPrey(MessageOnCatchPrey msg) {
        if (thisGameObject != msg.prey) return;
        // A catch is ignored while sliding; otherwise the penguin becomes ungrounded and is
        // carried in manual mode.
        if (state == AIState.slide) return;
        grounded = false;
        panicLevel = PanicType.low;
        RestartDecision(AIState.cargo, 0, DecisionMode.manual);
        ProduceFeathers();
    }

    public override void _OnDropPrey(MessageOnDropPrey msg) {
        if (thisGameObject != msg.prey) return;
        RestartDecision(AIState.fly, 0, DecisionMode.manual);
    }

    public override void _OnCheckpointEnter(MessageOnCheckpointEnter msg) {
        if (thisGameObject != msg.prey) return;
        // Scores only while carried, then destroys the prey object after sending the score and
        // playing effects.
        if (state == AIState.cargo) {
            Managers.GetSound().PlayAudioAtPoint(SoundType.Sfx, sounds.score, thisCollider.bounds.center);
            new MessageOnScorePrey(msg.prey, msg.hunter, scoreItem.score);
            ProduceFeathers();
            ProduceSparkle();
            UnityEngine.GameObject.Destroy(msg.prey);
        }
    }

    public override void _OnSlideZoneEnter(MessageOnSlideZoneEnter msg) {
        if (thisGameObject != msg.gameObject) return;
        // A zone is accepted while moving or running, or while sliding if the zone is a booster.
        if (state != AIState.move && state != AIState.run && state != AIState.slide) return;
        if (state == AIState.slide && !msg.booster) return;
        var entersAlongSlide = false;
        // Entry must be from the upstream side in the slide's direction; for example, moving
        // right, starting left of the zone's center, into a zone whose slideVector.x is greater
        // than 0.
        if (moveDirection == DirectionType.right) if (thisCollider.bounds.center.x < msg.slideZoneCollider.bounds.center.x) if (msg.slideVector.x > 0) entersAlongSlide = true;
        if (moveDirection == DirectionType.left) if (thisCollider.bounds.center.x > msg.slideZoneCollider.bounds.center.x) if (msg.slideVector.x < 0) entersAlongSlide = true;
        if (!entersAlongSlide) return;
        slideVector = msg.slideVector;
        thisCollider.material = physicMaterials.slide;
        new MessageOnSlideZoneUsed(msg.slideZoneCollider);
        // A booster during an established slide only queues a boost; any other accepted entry
        // starts a new slide, which MakeDecision resets to start.
        if (msg.booster == true && slideState == SlideState.process) slideState = SlideState.boost;
        else RestartDecision(AIState.slide, 0, DecisionMode.manual);
    }

    public override void Main() {
    }
};
