/*
 * Drives a chicken prey as a state machine built on AnimalAI. A coroutine started in Start picks a
 * state every few seconds from the set allowed by the chosen behaviour preset, runs that state's
 * one-time effects, then waits, while Update runs the per-frame action of whatever state is
 * current. Incoming messages interrupt this loop through RestartDecision, usually in manual mode
 * so random picking stops. A swimming timer rises while the bird is fully under water and, past
 * beforeSinkTime, sends it into the sink state, which removes the object two seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


[System.Serializable]
[AddComponentMenu("Black Fox/Game/AI/Chicken AI")]
public class ChickenAI : AnimalAI {

	[System.Serializable]
	public class Sounds {
		public AudioClip move;
		public AudioClip run;
		public AudioClip fly;
		public AudioClip alert;
		public AudioClip catched;
		public AudioClip score;
		public Sounds() {
		}
	}

	[System.Serializable]
	public enum PredefinedBehaviour { random, moveOnly, moveAndPeck, standAndPeck, standPeckAndTurn }

	/// <summary>
	/// Limits which states the auto decision loop may pick; random draws from move, stand, peck and
	/// turn.
	/// </summary>
	public PredefinedBehaviour behaviour;
	public Sounds sounds;
	/// <summary>
	/// Seconds of accumulated full submersion allowed before the chicken drowns and starts sinking.
	/// </summary>
	public float beforeSinkTime;
	/// <summary>
	/// Submersion time accumulator, reset when swimming or carrying begins and never allowed below
	/// zero.
	/// </summary>
	private float swimmingTimer;

    public ChickenAI() {
        beforeSinkTime = 3;
        behaviour = PredefinedBehaviour.random;
        sounds = new Sounds();
    }
    public override void Awake() {
        base.Awake();
        SetSpeedMultiplier();
    }
    public override void Start() {
        Messenger.instance.Listen("hunt", thisGameObject);
        Messenger.instance.Listen("ai", thisGameObject);
        Messenger.instance.Listen("physics", thisGameObject);

        // Each chicken gets a random size, e.g. a scale of 1.1 makes a 100-unit-wide sprite 110
        // wide.
        float scale = UnityEngine.Random.Range(1f, 1.2f);
        sprite.SetSize(sprite.width*scale, sprite.height*scale);
        StartCoroutine("MakeDecision");
    }
    public override void Update() {
        if (!Managers.GetApp().isPlay) {
            return;
        }
        // Ground placement is skipped while sinking so the body is not held on the ground as it
        // goes down.
        if (useGroundPlacement && state != AIState.sink) {
            PlaceOnGround();
        }
        ProduceNoise();
        DetectWater();
        // States with no case here, such as turn, alert, damp and hide, do nothing per frame;
        // their work is done once in MakeDecision.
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
            case AIState.peck:
                Peck();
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
            case AIState.swim:
                Swim();
                break;
            case AIState.inside:
                Inside();
                break;
            case AIState.sink:
                SinkUpdate();
                break;
            default:
                break;
        }
    }
    public override void FixedUpdate() {
        // Counts time since the last decision; Move reads it to know how much of a running step is
        // left.
        if (isMakingDecision) {
            timeStepTimer += Time.deltaTime;
        }
    }
    protected override IEnumerator MakeDecision() {
        while (isMakingDecision) {
            // Auto mode picks a random state; semiauto keeps the state set by RestartDecision for
            // one step and then returns to auto; manual ends the loop after this pass.
            if (decisionMode == DecisionMode.auto) {
                AIState randomState;
                randomState = new AIState();
                List<AIState> states = new List<AIState>();

                switch (behaviour) {
                    case PredefinedBehaviour.random:
                        states.Add(AIState.move);
                        states.Add(AIState.stand);
                        states.Add(AIState.peck);
                        states.Add(AIState.turn);
                        // Random.Range with integers excludes the upper bound, so each listed
                        // state has an equal chance, here one in four.
                        randomState = states[UnityEngine.Random.Range(0, states.Count)];
                        break;
                    case PredefinedBehaviour.moveOnly:
                        randomState = AIState.move;
                        break;
                    case PredefinedBehaviour.moveAndPeck:
                        states.Add(AIState.move);
                        states.Add(AIState.peck);
                        randomState = states[UnityEngine.Random.Range(0, states.Count)];
                        break;
                    case PredefinedBehaviour.standAndPeck:
                        states.Add(AIState.stand);
                        states.Add(AIState.peck);
                        randomState = states[UnityEngine.Random.Range(0, states.Count)];
                        break;
                    case PredefinedBehaviour.standPeckAndTurn:
                        states.Add(AIState.stand);
                        states.Add(AIState.peck);
                        states.Add(AIState.turn);
                        randomState = states[UnityEngine.Random.Range(0, states.Count)];
                        break;
                    // An unmatched preset leaves randomState at the enum's zero value.
                    default:
                        break;
                }

                float randomTimeStep = UnityEngine.Random.Range(3f, 5f);

                SetState(randomState);
                timeStep = randomTimeStep;
            } else if (decisionMode == DecisionMode.semiauto) {
                decisionMode = DecisionMode.auto;
            } else if (decisionMode == DecisionMode.manual) {
                isMakingDecision = false;
            }

            // One-time effects for the current state, whether it was just picked above or set
            // earlier by RestartDecision.
            switch (state) {
                case AIState.move:
                    panicLevel = PanicType.low;
                    SetSpeedMultiplier();
                    break;
                case AIState.run:
                    panicLevel = PanicType.high;
                    SetSpeedMultiplier();
                    break;
                case AIState.turn:
                    ChangeDirection();
                    break;
                case AIState.alert:
                    StartCoroutine_Auto(Alert());
                    break;
                case AIState.damp:
                    Damp();
                    break;
                case AIState.hide:
                    Hide();
                    break;
                case AIState.cargo:
                    CargoBegin();
                    break;
                case AIState.swim:
                    swimmingTimer = 0;
                    break;
                case AIState.sink:
                    StartCoroutine_Auto(Sink());
                    break;
                default:
                    break;
            }

            // Reset before waiting so timeStepTimer measures time from the start of this step.
            timeStepTimer = 0;
            yield return new WaitForSeconds(timeStep);
        }
    }

    public override void Move(AI.DirectionType d) {
        int direction;
        // Left maps to -1, right to 1, anything else to 0, which gives zero movement.
        if (d == AI.DirectionType.left) {
            direction = -1;
        } else if (d == AI.DirectionType.right) {
            direction = 1;
        } else {
            direction = 0;
        }
        DetectPits();
        DetectObstacles();

        // While the turn animation plays the chicken neither moves, plays sounds nor corrects
        // direction.
        if (sprite.IsAnimating() && sprite.GetCurAnim().name == "turn") {
            return;
        }
        if (state == AIState.move || state == AIState.run) {
            // Speed is in units per second and scaled by deltaTime below, e.g. moveSpeed 2 and
            // speedMultiplier 1.5 give 3 units per second.
            Vector3 movement = thisTransform.right * moveSpeed * (direction) * speedMultiplier;
            thisRigidbody.MovePosition(thisRigidbody.position + movement * Time.deltaTime);
            Debug.DrawLine(thisRigidbody.position, thisRigidbody.position + movement, Color.yellow);
        }
        if (state == AIState.move) {
            DoAudio(sounds.move);
            sprite.DoAnim("walk");
        } else if (state == AIState.run) {
            DoAudio(sounds.run);
            sprite.DoAnim("run");
            // Ends a long run just before its step expires: with timeStep 4 and timeStepTimer 3.95
            // the 0.05 s left is under 0.1, so the chicken switches to damp.
            if (timeStep >= alertRunningTime && timeStep - timeStepTimer < 0.1f) {
                RestartDecision(AIState.damp, 0f, DecisionMode.manual);
            }
        }
        CorrectDirection(d);
    }
    public override void Swim() {
        sprite.DoAnim("fly");
        CancelAnxiety();
        // Time counts up at full rate when fully submerged and down at half rate otherwise, so 2 s
        // near the surface cancels 1 s under water.
        if (IsTotalDive()) {
            swimmingTimer += Time.deltaTime;
        } else {
            swimmingTimer -= Time.deltaTime * 0.5f;
        }
        swimmingTimer = Mathf.Clamp(swimmingTimer, 0f, float.PositiveInfinity);
        // With beforeSinkTime 3, drowning triggers on the first frame after more than 3 s of net
        // full submersion.
        if (IsTotalDive() && swimmingTimer > beforeSinkTime) {
            Managers.GetAss().ReactOnPreyDrowned(thisGameObject);
            RestartDecision(AIState.sink, 0f, DecisionMode.manual);
        }
    }
    public override IEnumerator Sink() {
        // Raising density before the delay keeps the change even if the state is later left.
        levelObject.density = levelObject.density + 1;
        if (pickableItem) {
            GameObject.Destroy(pickableItem);
        }
        yield return new WaitForSeconds(2);
        // Feathers, score removal and destruction happen only if nothing moved the chicken out of
        // sink during the 2 s wait.
        if (state == AIState.sink) {
            ProduceFeathers();
            // Removes this prey's value from the level's reachable maximum score since it can no
            // longer be scored.
            Managers.GetLevel().maxScoreFromPrey -= scoreItem.score;
            new MessageOnDiePrey();
            GameObject.Destroy(thisGameObject);
        }
    }
    public override void SinkUpdate() {
        // Turns the body 0.5 degrees each frame around the local forward axis while it sinks.
        thisTransform.Rotate(Vector3.forward * Time.deltaTime, 0.5f);
    }
    public override void Inside() {
        sprite.DoAnim("stand");
    }
    public override void Stand() {
        // Another animation still playing is allowed to finish; stand restarts only when idle or
        // already standing.
        if (sprite.IsAnimating() && sprite.GetCurAnim().name != "stand") {
            return;
        }
        sprite.DoAnim("stand");
    }
    public override void Fly() {
        base.Fly();
        DoAudio(sounds.fly);
    }
    public override void Peck() {
        sprite.DoAnim("peck");
    }
    public override IEnumerator Alert() {
        DoAudio(sounds.alert);
        sprite.DoAnim("hide");
        // After the alert pause the chicken runs for alertRunningTime in semiauto, so one running
        // step is followed by random decisions again, unless it was grabbed meanwhile.
        yield return new WaitForSeconds(alertWaitingTime);
        if (state != AIState.cargo) {
            RestartDecision(AIState.run, alertRunningTime, DecisionMode.semiauto);
        }
    }
    public override void Hide() {
    }
    public override void CargoBegin() {
        DoAudio(sounds.catched);
        // Reset so earlier submersion does not count against the chicken after it is carried.
        swimmingTimer = 0;
    }
    public override void Cargo() {
        sprite.DoAnim("fly");
    }
    public override void _OnHunt(MessageOnHunt msg) {
        // Every handler ignores messages aimed at another prey, since all chickens hear the same
        // channels.
        if (thisGameObject != msg.prey) {
            return;
        }
        // A chicken that is already reacting, airborne, in water or carried ignores further hunts.
        if (state == AIState.alert || state == AIState.run || state == AIState.fly || state == AIState.swim || state == AIState.sink || state == AIState.cargo) {
            return;
        }
        // Casts left and right along the body; a side with no hit counts as infinitely open.
        RaycastHit hit = new RaycastHit();
        Physics.Raycast(thisTransform.position, -thisTransform.right, out hit, float.PositiveInfinity);
        float leftDistance = hit.collider != null ? hit.distance : float.PositiveInfinity;
        Physics.Raycast(thisTransform.position, thisTransform.right, out hit, float.PositiveInfinity);
        float rightDistance = hit.collider != null ? hit.distance : float.PositiveInfinity;
        // Faces the side with more free space, e.g. 8 units clear on the left against 3 on the
        // right turns it left; equal distances or no hunter leave the facing unchanged.
        if (msg.hunter && leftDistance > rightDistance) {
            ChangeDirection(DirectionType.left, false);
        }
        else if (msg.hunter && leftDistance < rightDistance) {
            ChangeDirection(DirectionType.right, false);
        }
        RestartDecision(AIState.alert, 0f, DecisionMode.manual);
    }
    public override void _OnCatchPrey(MessageOnCatchPrey msg) {
        if (thisGameObject != msg.prey) {
            return;
        }
        // A sinking chicken can no longer be picked up.
        if (state == AIState.sink) {
            return;
        }
        // Clearing grounded and calming panic lets the carried chicken be held in the air while in
        // cargo.
        grounded = false;
        panicLevel = PanicType.low;
        RestartDecision(AIState.cargo, 0f, DecisionMode.manual);
        ProduceFeathers();
    }
    public override void _OnDropPrey(MessageOnDropPrey msg) {
        if (thisGameObject != msg.prey) {
            return;
        }
        // Being dropped makes the chicken fly, regardless of its previous state.
        RestartDecision(AIState.fly, 0f, DecisionMode.manual);
    }
    public override void _OnCheckpointEnter(MessageOnCheckpointEnter msg) {
        if (thisGameObject != msg.prey) {
            return;
        }
        // Only a chicken being carried scores; one that walks into a checkpoint is ignored.
        if (state == AIState.cargo) {
            Managers.GetSound().PlayAudioAtPoint(SoundType.Sfx, sounds.score, thisCollider.bounds.center);
            // Reports which hunter delivered which prey and for how many points before the object
            // is destroyed.
            new MessageOnScorePrey(msg.prey, msg.hunter, scoreItem.score);
            ProduceFeathers();
            ProduceSparkle();
            GameObject.Destroy(msg.prey);
        }
    }
    public override void _OnPhysicDisturbComplete(MessageOnPhysicDisturbComplete msg) {
        if (thisGameObject != msg.target) {
            return;
        }
        // The panic drops only when the disturbance finishes while the chicken is still flying.
        if (state == AIState.fly) {
            panicLevel = PanicType.low;
        }
    }
    public override void _OnWaterZoneEnter(MessageOnWaterZoneEnter msg) {
        if (thisGameObject != msg.gameObject) {
            return;
        }
        inWater = true;
        // Keeps the bounds of the last water zone entered; leaving clears only the flag, not these
        // bounds.
        waterBounds = msg.waterCollider.bounds;
    }
    public override void _OnWaterZoneExit(MessageOnWaterZoneExit msg) {
        if (thisGameObject != msg.gameObject) {
            return;
        }
        inWater = false;
    }
    public override void Main() {
    }
}
