/*
 * Drives a duck animal. A coroutine picks a timed state, either at random from the configured
 * behaviour or as forced by a game message, and Update runs that state's per-frame action while
 * the app is playing. Hunt, catch, drop, checkpoint, physics and water messages move the duck
 * between alerting, running, diving, hiding, being carried and flying. Diving is a small phase
 * machine advanced by the sprite's animation-complete callback and by a depth check, and it ends
 * in hiding. Hiding returns to swimming once the hunter is out of view, and the water bounds
 * cached on water entry feed the dive depth.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class DuckAIRunner : AnimalAI
{
	#region SOUND CLASS
	/// <summary>
	/// Audio clips for the matching actions: move and run while walking or running, fly while
	/// flying, alert on alarm, catched when picked up by the hunter, and score when delivered at a
	/// checkpoint.
	/// </summary>
	[System.Serializable]
	public class Sounds 
	{
		public AudioClip move;
		public AudioClip run;
		public AudioClip fly;
		public AudioClip alert;
		public AudioClip catched;
		public AudioClip score;

		public Sounds()
		{

		}
	}
	#endregion

    [System.Serializable]
    public enum PredefinedBehaviour { random, moveOnly, moveAndPlume, standAndPlume, standPlumeAndTurn }

    [System.Serializable]
    public enum DiveState { none, start, process, end }

    public PredefinedBehaviour behaviour;
    public Sounds sounds;
    /// <summary>
    /// Seconds the duck stays hidden before it checks whether it can surface; if the hunter is in
    /// view, the wait starts over.
    /// </summary>
    public float maxHideTime;
    public float hideObserveAngle;
    public float hideObserveDistance;
    public float diveForce;

    private DiveState diveState;
    /// <summary>
    /// Depth below the water surface at which the dive ends; it is measured once per dive and reset
    /// to 0 afterwards.
    /// </summary>
    private float diveDepth;
    private float hideTimer;
    private Transform hunterTransform;
    private LevelObjectRunner levelObjectRunner;

    public DuckAIRunner() 
    {
        maxHideTime = 3;
        hideObserveAngle = 90;
        hideObserveDistance = 6;
        diveForce = 3;

        behaviour = PredefinedBehaviour.random;
        sounds = new Sounds();
    }


	public override void Awake()
	{
		base.Awake();


        SetSpeedMultiplier();
        hideTimer = 0;
        // Needs an object tagged Fox in the scene when Awake runs; it is the hunter watched while
        // hiding.
        hunterTransform = GameObject.FindWithTag("Fox").transform;
        diveState = DiveState.none;
        levelObjectRunner = GetComponent(typeof(LevelObjectRunner)) as LevelObjectRunner;
	}	
	
	
	public override void Start()
	{
		Messenger.instance.Listen("hunt", thisGameObject);
		Messenger.instance.Listen("ai", thisGameObject);
		Messenger.instance.Listen("physics", thisGameObject);

        // Set random scale
        float randomScale = UnityEngine.Random.Range(1.0f, 1.2f);
        sprite.SetSize(sprite.width * randomScale, sprite.height * randomScale);

        StartCoroutine("MakeDecision");
	}
	
	
	public override void Update()
	{
		// While the app is not playing nothing runs, not even ground or water detection.
		if(!ManagersRunner.GetApp().isPlay)
			return;
			
		if (useGroundPlacement == true) { PlaceOnGround(); }
		DetectWater();


        // States without a case here, such as turn and alert, have no per-frame action; their work
        // is done in MakeDecision.
        switch (state)
        {
            case AIState.idle:
                Stand();
                break;
            case AIState.move:
                Move(moveDirection);
                break;
            case AIState.run:
                Move(moveDirection);
            break;
            case AIState.plume:
                Plume();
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
                Move(moveDirection);
                break;
            case AIState.dive:
                Dive();
                break;
            case AIState.hide:
                Hide();
                break;
            case AIState.inside:
                Inside();
                break;
        }
	}


	public override void FixedUpdate()
	{
        // Inside FixedUpdate, Time.deltaTime gives the fixed timestep, so this clock counts time
        // within the current decision step for Move's end-of-run check.
        if (isMakingDecision == true) { timeStepTimer += Time.deltaTime; }
	}


	// AI STATE MANAGER
	override protected IEnumerator MakeDecision()
	{
		// Each pass chooses or keeps a state, applies its one-time setup, then waits timeStep
		// seconds. The loop ends after the first pass made in manual mode.
		while(isMakingDecision == true)
		{
			if(decisionMode == DecisionMode.auto)
			{
				AIState randomState = new AIState();
				List<AIState> states = new List<AIState>();

                switch (behaviour)
                {
                    case PredefinedBehaviour.random:
                        states.Add(AIState.move);
                        states.Add(AIState.stand);
                        states.Add(AIState.plume);
                        states.Add(AIState.turn);
                        randomState = states[UnityEngine.Random.Range(0, states.Count)];
                    break;
                    case PredefinedBehaviour.moveOnly:
                        randomState = AIState.move;
                    break;
                    case PredefinedBehaviour.moveAndPlume:
                        states.Add(AIState.move);
                        states.Add(AIState.plume);
                        randomState = states[UnityEngine.Random.Range(0, states.Count)];
                    break;
                    case PredefinedBehaviour.standAndPlume:
                        states.Add(AIState.stand);
                        states.Add(AIState.plume);
                        randomState = states[UnityEngine.Random.Range(0, states.Count)];
                    break;
                    case PredefinedBehaviour.standPlumeAndTurn:  
                        states.Add(AIState.stand);
                        states.Add(AIState.plume);
                        states.Add(AIState.turn);
                        randomState = states[UnityEngine.Random.Range(0, states.Count)];
                    break;
                }


                float randomTimeStep = UnityEngine.Random.Range(3f, 5f);
				SetState(randomState);
				timeStep = randomTimeStep;
			}
			else if(decisionMode == DecisionMode.semiauto)
			{
				// Semiauto keeps the state and time step already set from outside for this pass,
				// then lets the next pass draw at random.
				decisionMode = DecisionMode.auto;
			}
			else if(decisionMode == DecisionMode.manual)
			{
				// Manual keeps the forced state, runs its setup and wait below once more, and then
				// leaves the loop.
				isMakingDecision = false;
			}


			// One-time setup for the chosen state. The panic level then feeds SetSpeedMultiplier:
			// low for walking, medium for swimming, high for running.
			switch(state)
			{
				case AIState.move:
                    panicLevel = AnimalAI.PanicType.low;
					SetSpeedMultiplier();
				break;
				case AIState.run:
                    panicLevel = AnimalAI.PanicType.high;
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
                case AIState.cargo:
                    CargoBegin();
                break;
                case AIState.swim:
                    panicLevel = AnimalAI.PanicType.medium;
                    SetSpeedMultiplier();
                break;
                default:
                    
                break;
			}

			timeStepTimer = 0;
			yield return new WaitForSeconds(timeStep);
		}
	}


	override public void Move(AI.DirectionType d)
	{
        int directionOfMove;

        if(d == DirectionType.left)  { directionOfMove = -1; }
        else if(d == DirectionType.right) { directionOfMove = 1; }
        else { directionOfMove = 0; }

        if (state == AIState.move || state == AIState.run) { DetectPits(); }

        DetectObstacles();

        // While the turn animation plays, the duck neither moves nor changes animation or
        // direction, so the turn completes first.
        if (sprite.IsAnimating() == true && sprite.GetCurAnim().name == "turn") { return; }

        if (state == AIState.move || state == AIState.run || state == AIState.swim) 
        {
            // Example: moveSpeed 2, speedMultiplier 1.5 and direction left give 3 units per second
            // along -right, scaled by the frame time.
            Vector3 movement = (thisTransform.right) * moveSpeed * directionOfMove * speedMultiplier;
            thisRigidbody.MovePosition(thisRigidbody.position + movement * Time.deltaTime);
            Debug.DrawLine(thisRigidbody.position, thisRigidbody.position + movement, Color.yellow);
        }

        switch (state)
        {
            case AIState.move:
                DoAudioRunner(sounds.move);
                sprite.DoAnim("walk");
                break;
            case AIState.run:
                DoAudioRunner(sounds.run);
                sprite.DoAnim("run");
                // Ends a forced run just before its step expires. Only steps at least
                // alertRunningTime long qualify; with timeStep 2, it switches to damp once the
                // step clock passes 1.9 s.
                if ((timeStep >= alertRunningTime) && (timeStep - timeStepTimer < 0.1f)) { RestartDecision(AIState.damp, 0, DecisionMode.manual); } 
                break;
            case AIState.swim:
                sprite.DoAnim("swim");
                CancelAnxiety(AnimalAI.PanicType.medium);
                break;
        }
        
        CorrectDirection(d);
	}


    public override void Inside()
    {
        sprite.DoAnim("stand");
    }


    override public void Stand()
    {
        if (sprite.IsAnimating() == true && sprite.GetCurAnim().name != "stand") { return; }
        sprite.DoAnim("stand");
    }


    override public void Fly()
    {
        base.Fly();
        DoAudioRunner(sounds.fly);
    }


    override public void Plume()
    {
        sprite.DoAnim("plume");
    }


    override public IEnumerator Alert()
    {
        DoAudioRunner(sounds.alert);
        sprite.DoAnim("alert");
        yield return new WaitForSeconds(alertWaitingTime);
        // If the hunter caught the duck during the wait, the carried state is kept. Otherwise the
        // duck runs for alertRunningTime in semiauto mode.
        if (state != AIState.cargo) { RestartDecision(AIState.run, alertRunningTime, DecisionMode.semiauto); }
    }


    override public void Dive()
    {
        // The first call of a dive measures the depth and arms the callback; the phase animations
        // start from the next frame.
        if (diveState == DiveState.none)
        {
            // Calculate dive depth
            RaycastHit hit = new RaycastHit();
            // Dives half the distance from the water surface to whatever lies below within 10
            // units. For example, a surface at y 5 and a bottom at y 1 give 2; if nothing is hit,
            // the depth is 2.
            if (thisRigidbody.SweepTest(Vector3.down, out hit, 10.0f)) { diveDepth = (waterBounds.max.y - hit.point.y) * 0.5f; }
            else { diveDepth = 2; }

            diveState = DiveState.start;
            sprite.SetAnimCompleteDelegate(delegate { DiveComplete(); });
        }
        else
        {
            switch (diveState)
            {
                case DiveState.start:
                    sprite.DoAnim("dive_start");
                    break;
                case DiveState.process:
                    sprite.DoAnim("dive");
                    break;
                case DiveState.end:
                    sprite.DoAnim("dive_end");
                    break;
            }
        }


        thisRigidbody.velocity = new Vector3(thisRigidbody.velocity.x, -diveForce, thisRigidbody.velocity.z);

        // The dive ends once the collider centre is more than diveDepth below the surface, or at
        // once if the collider's half height already exceeds diveDepth.
        if (waterBounds.max.y - thisCollider.bounds.center.y > diveDepth || thisCollider.bounds.extents.y > diveDepth)
        {
            diveState = DiveState.end;
            return;
        }
    }


    /// <summary>
    /// Runs when a sprite animation finishes: start moves to process, and end switches to hide.
    /// Completion during process changes nothing, so the dive animation repeats until the depth
    /// check sets end.
    /// </summary>
    private void DiveComplete()
    {
        switch (diveState)
        {
            case DiveState.start:
                diveState = DiveState.process;
                break;
            case DiveState.end:
                RestartDecision(AIState.hide, 0, DecisionMode.manual);

                // Density stays at 1 while hidden; Hide and _OnCatchPrey restore the original
                // value.
                levelObjectRunner.density = 1;
                thisRigidbody.velocity = new Vector3(thisRigidbody.velocity.x, 0, thisRigidbody.velocity.z);
                sprite.SetAnimCompleteDelegate(null);
                diveState = DiveState.none;
                diveDepth = 0;
                break;
        }
    }


    override public void Hide()
    {
        sprite.DoAnim("hide");

        hideTimer += Time.deltaTime;
        bool seeHunter = Math.CheckSector(thisTransform.position, hunterTransform.position, hideObserveAngle, hideObserveDistance, Vector3.up);

        // Surfaces only at a timeout with the hunter out of sight. With maxHideTime 3 and the
        // hunter seen at 3.1 s, the timer resets and the next check comes about 3 s later.
        if (!seeHunter && hideTimer > maxHideTime)
        {
            hideTimer = 0;
            levelObjectRunner.density = levelObjectRunner.originalDensity;
            SetState(AIState.swim);
        }
        else if (hideTimer > maxHideTime) { hideTimer = 0; }
    }



    override public void CargoBegin()
    {
        DoAudioRunner(sounds.catched);
    }



    override public void Cargo()
    {
        sprite.DoAnim("fly");
    }



    override public void _OnHunt(MessageOnHunt msg)
    {
        if (thisGameObject != msg.prey) { return; }
        // Ignores the hunt while already reacting or being carried, so repeated hunt messages do
        // not restart the alert.
        if (state == AIState.alert || state == AIState.run || state == AIState.fly || state == AIState.dive || state == AIState.hide || state == AIState.cargo) { return; }

        if (state == AIState.swim)
        {
            RestartDecision(AIState.dive, 0, DecisionMode.manual);
        }
        else
        {
            RaycastHit hit = new RaycastHit();
            // Measures the free distance to the nearest collider on each side; a miss leaves
            // hit.collider null and counts as infinite.
            Physics.Raycast(thisTransform.position, -thisTransform.right, out hit, Mathf.Infinity);
            float distanceLeft = hit.collider != null ? hit.distance : Mathf.Infinity;
            Physics.Raycast(thisTransform.position, thisTransform.right, out hit, Mathf.Infinity);
            float distanceRight = hit.collider != null ? hit.distance : Mathf.Infinity;

            // With a hunter given, the duck faces the side with more room: 4 units left and 9
            // right turns it right. Equal distances keep the current direction.
            if (msg.hunter && distanceLeft > distanceRight) { ChangeDirection(AI.DirectionType.left, false); }
            else if (msg.hunter && distanceLeft < distanceRight) { ChangeDirection(AI.DirectionType.right, false); }

            RestartDecision(AIState.alert, 0, DecisionMode.manual);
        }
    }



    override public void _OnCatchPrey(MessageOnCatchPrey msg)
    {
        if (thisGameObject != msg.prey) { return; }

        // Clears dive and hide progress and restores density, because being caught can interrupt
        // either.
        diveState = DiveState.none;
        diveDepth = 0;
        hideTimer = 0;
        levelObjectRunner.density = levelObjectRunner.originalDensity;
        grounded = false;
        panicLevel = AnimalAI.PanicType.low;
        RestartDecision(AIState.cargo, 0, DecisionMode.manual);
        ProduceFeathers();

        // Built only after the switch to cargo, which _OnCheckpointEnter checks before scoring.
        new MessageOnCheckpointEnter(msg.prey);
    }


    override public void _OnDropPrey(MessageOnDropPrey msg)
    {
        if (thisGameObject != msg.prey) { return; }
        RestartDecision(AIState.fly, 0, DecisionMode.manual);
    }


    override public void _OnCheckpointEnter(MessageOnCheckpointEnter msg)
    {
        if (thisGameObject != msg.prey) { return; }

        // Only a carried duck scores. It plays the score clip at its centre, reports its score,
        // spawns effects and destroys the duck object.
        if (state == AIState.cargo)
        {
            ManagersRunner.GetSound().PlayAudioAtPoint(SoundType.Sfx, sounds.score, thisCollider.bounds.center);
            new MessageOnScorePrey(msg.prey, msg.hunter, scoreItem.score);
            ProduceFeathers();
            ProduceSparkle();
            Component.Destroy(msg.prey);
        }
    }



    override public void _OnPhysicDisturbComplete(MessageOnPhysicDisturbComplete msg)
    {
        if (thisGameObject != msg.target) { return; }
        if (state == AIState.fly) { panicLevel = AnimalAI.PanicType.low; }
    }



    override public void _OnWaterZoneEnter(MessageOnWaterZoneEnter msg)
    {
        if (thisGameObject != msg.gameObject) { return; }

        inWater = true;
        // Cached for Dive, which measures depth from this surface; leaving the water keeps the
        // last bounds.
        waterBounds = msg.waterCollider.bounds;
    }



    override public void _OnWaterZoneExit(MessageOnWaterZoneExit msg)
    {
        if (thisGameObject != msg.gameObject) { return; }

        inWater = false;
    }
}
