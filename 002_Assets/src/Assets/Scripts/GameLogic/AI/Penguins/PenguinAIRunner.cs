/*
 * Drives a penguin prey character. Update runs a per-frame handler for the current AIState. The
 * MakeDecision coroutine, started in Start, repeatedly picks a state from the configured
 * behaviour, runs that state's one-time entry action, then waits timeStep seconds. Messenger
 * events (hunt, catch, drop, checkpoint, slide zone) interrupt this through RestartDecision and
 * force alert, cargo, fly or slide. Sliding is its own small state machine: Slide, SlideComplete,
 * SlideConditionCheck and _OnSlideZoneEnter share slideState, slideTimer and slideVector.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class PenguinAIRunner : AnimalAI
{
	/// <summary>
	/// Sets which pool of states MakeDecision draws from in auto mode; random draws from move,
	/// stand, dance and turn.
	/// </summary>
	[System.Serializable]
	public enum PredefinedBehaviour { random, moveOnly, moveAndDance, standAndDance, standDanceAndTurn }
	[System.Serializable]
	public enum SlideState { start, process, boost }

	public PredefinedBehaviour behaviour;
	public Sounds sounds;
	public Materials physicMaterials;
	/// <summary>
	/// Compared against velocity squared, so a slide ends below this speed; minSlideTime also gates
	/// the ram message in OnCollisionEnter.
	/// </summary>
	public float minSlideSpeed;
	public float minSlideTime;
	/// <summary>
	/// Enabled only while standing or dancing; leaving it null turns that switching off.
	/// </summary>
	public GameObject secondaryOpticZone;

	private SlideState slideState;
	/// <summary>
	/// Zero marks the first frame of the start phase; the timer keeps counting through process.
	/// </summary>
	private float slideTimer;
	/// <summary>
	/// Copied from the last accepted slide zone message and reused for both the start and the boost
	/// impulse.
	/// </summary>
	private Vector3 slideVector;
	private LevelObjectRunner levelObjectRunner;

	public PenguinAIRunner()
	{
		// With these defaults a slide must last over one second and ends once speed falls under
		// 20.
		minSlideSpeed = 20;
		minSlideTime = 1;
		behaviour = PredefinedBehaviour.random;
		sounds = new Sounds();
		physicMaterials = new Materials();
	}
	
	public override void Awake()
	{
		base.Awake ();
		SetSpeedMultiplier();
		this.slideState = SlideState.start;
		
		this.levelObjectRunner = GetComponent(typeof(LevelObjectRunner)) as LevelObjectRunner;
	}
	
	public override void Start()
	{
		// These subscriptions are what deliver the _On... handlers below.
		Messenger.instance.Listen("hunt", thisGameObject);
		Messenger.instance.Listen("ai", thisGameObject);
		Messenger.instance.Listen("physics", thisGameObject);
		
		// One factor is applied to both axes so the aspect ratio holds, e.g. 1.05 turns a 40x40
		// sprite into 42x42.
		var scale = UnityEngine.Random.Range(1f, 1.1f);
		sprite.SetSize(sprite.width*scale, sprite.height*scale);
		
		StartCoroutine("MakeDecision");
	}
	
	public override void Update()
	{		
		if (!ManagersRunner.GetApp().isPlay)
			return;
		
		if (useGroundPlacement && state != AIState.sink)
		{
			// Sinking is excluded so a sinking penguin is not snapped back onto the ground.
			PlaceOnGround(16f);
		}
		
		UpdateOpticZonesActivity();
		
		// turn, alert and damp have no per-frame case; their work happens once in MakeDecision's
		// action switch.
		switch (state)
		{
			case AIState.idle:  Stand();               break;
			case AIState.move:  Move(moveDirection);   break;
			case AIState.run:   Move(moveDirection);   break;
			case AIState.dance: Dance ();              break;
			case AIState.cargo: Cargo ();              break;
			case AIState.stand: Stand();               break;
			case AIState.fly: Fly();                   break;
			case AIState.inside: Inside();             break;
			case AIState.slide: Slide();               break;
		}
	}
	
	public override void FixedUpdate()
	{
		// Counts time since the last decision; Move compares it with timeStep to end a run.
		if (isMakingDecision)
			timeStepTimer += Time.deltaTime;
	}
	
	protected override IEnumerator MakeDecision()
	{	
		while(isMakingDecision)
		{
			//MakeState
			if (decisionMode == DecisionMode.auto)
			{
				AIState randomState = new AIState();
				List<AIState> states = new List<AIState>();
				
				switch (behaviour)
				{
					case PredefinedBehaviour.random:           { states.Add(AIState.move);
				                                                 states.Add(AIState.stand);
				                                                 states.Add(AIState.dance);
				                                                 states.Add(AIState.turn);
				                                                 // Integer Random.Range excludes its upper bound, so
				                                                 // each listed state has an equal chance.
				                                                 randomState = states[Random.Range(0, states.Count)]; break;}
					case PredefinedBehaviour.moveOnly:         { randomState = AIState.move; break; }
					case PredefinedBehaviour.moveAndDance:     { states.Add(AIState.move);
				                                                 states.Add(AIState.dance);
					                                             randomState = states[Random.Range(0, states.Count)]; break;}
					case PredefinedBehaviour.standAndDance:    { states.Add(AIState.stand);
				                                                 states.Add(AIState.dance);
					                                             randomState = states[Random.Range(0, states.Count)]; break;}
					case PredefinedBehaviour.standDanceAndTurn: { states.Add(AIState.stand);
				                                                  states.Add(AIState.dance);
				                                                  states.Add(AIState.turn);
					                                              randomState = states[Random.Range(0, states.Count)]; break;}
				}
			
				// The next decision comes 3 to 5 seconds later.
				float randomTimeStep = Random.Range(3f, 5f);
			
				SetState(randomState);
				timeStep = randomTimeStep;
			}
			else if (decisionMode == DecisionMode.semiauto)
			{
				// A state forced in semiauto mode is kept for one interval, and the following pass
				// chooses automatically again.
				decisionMode = DecisionMode.auto;
			}
			else if (decisionMode == DecisionMode.manual)
			{
				// Manual mode still runs the action below once for the forced state, then ends the
				// loop.
				isMakingDecision = false;
			}
			
			//Action
			switch (state)
			{
			    // The state chosen randomly or forced by RestartDecision gets its one-time entry
			    // action here; move and run set the panic level before recomputing the speed
			    // multiplier.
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
			    case AIState.cargo:
			        CargoBegin();
			        break;
			    case AIState.slide:
			        // Resetting these makes Slide treat its next frame as the first one and apply
			        // the impulse.
			        this.slideTimer = 0;
			        this.slideState = SlideState.start;
			        break; 
			}
			
			//Время для просчёта решения
			this.timeStepTimer = 0;
			yield return new WaitForSeconds(timeStep);
		}
	}
	
	public override void Move(DirectionType d)
	{
		
		// -1 for left, 1 for right, 0 otherwise; 0 gives no displacement but still plays the
		// animation.
		int direction;
		
		if (d == DirectionType.left)
		{
			direction = -1;
		}
		else if (d == DirectionType.right)
		{
			direction = 1;
		}
		else
		{
			direction = 0;
		}
		
		DetectPits();
		DetectObstacles();
		
		// While the turn animation plays, movement, sound and CorrectDirection are all skipped.
		if (sprite.IsAnimating() == true && sprite.GetCurAnim().name == "turn") 
		{
			return;
		}
		
		if (state == AIState.move || state == AIState.run)
		{
			// E.g. moveSpeed 2, speedMultiplier 1.5 and direction -1 give 3 units per second along
			// negative local right, scaled below by deltaTime.
			Vector3 movement = thisTransform.right * moveSpeed * direction *
				        speedMultiplier;
				
			thisRigidbody.MovePosition(thisRigidbody.position + movement * Time.deltaTime);	
			
			Debug.DrawLine(thisRigidbody.position, thisRigidbody.position + movement, Color.yellow);
		}
		
		if (state == AIState.move)
		{
			DoAudioRunner(sounds.move);
			sprite.DoAnim("walk");
		}
		else if (state == AIState.run)
		{
			DoAudioRunner(sounds.run);
			sprite.DoAnim("run");
			
			// A long enough run switches to damp in its last 0.1 s, e.g. timeStep 3 with
			// timeStepTimer 2.95.
			if (timeStep >= alertRunningTime && timeStep - timeStepTimer < 0.1f)
			{
				RestartDecision(AIState.damp, 0, AnimalAI.DecisionMode.manual);
			}
		}
		
		CorrectDirection(d);
	}
	
	public override void Inside()
	{
		sprite.DoAnim("stand");
	}
	
	public override void Stand()
	{
		sprite.DoAnim("stand");
	}
	
	public override void Fly()
	{
		base.Fly();
		
		DoAudioRunner(sounds.fly);
	}
	
	public override void Dance()
	{
		sprite.DoAnim("dance");
	}
	
	public override IEnumerator Alert()
	{
		DoAudioRunner(sounds.alert);
		sprite.DoAnim("alert");
		// If the penguin was caught or started sliding during this wait, the alert ends without
		// running.
		yield return new WaitForSeconds(alertWaitingTime);
		
		if (state == AIState.cargo) yield break;
		if (state == AIState.slide) yield break;
		
		// semiauto lets MakeDecision return to auto after the run.
		RestartDecision(AIState.run, alertRunningTime, AnimalAI.DecisionMode.semiauto);
	}
	
	public override void Slide()
	{
		switch (slideState)
		{
			case SlideState.start: 
					sprite.DoAnim("slide_start");
					// slideTimer is zero only on the first frame, so the completion delegate, the
					// Immortal tag and the impulse are set up once.
					if (slideTimer == 0) 
					{
				    	sprite.SetAnimCompleteDelegate(delegate { SlideComplete(); });
				    	// SlideConditionCheck sets the tag back to Prey when the slide ends.
				    	thisGameObject.tag = "Immortal";
					
						thisRigidbody.AddForce(slideVector, ForceMode.Impulse);
					}
				
				    slideTimer += Time.deltaTime;
				break;
			
			case SlideState.boost:
					thisRigidbody.AddForce(slideVector, ForceMode.Impulse);
					slideState = SlideState.process;				
				break;
			
			case SlideState.process:
					sprite.DoAnim("slide");
				    SlideConditionCheck();
				break;
		}	
	}
	
	/// <summary>
	/// Runs when an animation completes; only the start phase acts, dropping the delegate and
	/// moving on to process.
	/// </summary>
	void SlideComplete()
	{
		switch (slideState)
		{
			case SlideState.start:
					sprite.SetAnimCompleteDelegate(null);
					slideState = SlideState.process;
				break;
		}
	}
	
	void SlideConditionCheck()
	{
		slideTimer += Time.deltaTime;
		
		//Slide end conditions
		if (slideTimer > minSlideTime && thisRigidbody.velocity.sqrMagnitude < minSlideSpeed * minSlideSpeed)
		{
			RestartDecision(AIState.idle);
			thisCollider.material = physicMaterials.standart;
			thisGameObject.tag = "Prey";
		}
	}
	
	public override void CargoBegin()
	{
		DoAudioRunner(sounds.catched);
	}
	
	public override void Cargo()
	{	
		sprite.DoAnim("fly");
	}
		
	
	protected override void UpdateOpticZonesActivity()
	{
		if (secondaryOpticZone == null)
			return;
		
		if (state == AIState.stand || state == AIState.dance)
		{
			secondaryOpticZone.SetActive(true);
		}
		else
		{
			secondaryOpticZone.SetActive(false);		
		}
	}
	
	public override void OnCollisionEnter(Collision collision)
	{
		// Tag comparison ignores case; only an established slide into something other than ground
		// counts as a ram.
		if (collision.gameObject.tag.ToLower() != "ground" && 
		    state == AIState.slide && 
		    slideTimer > minSlideTime)
		{
			//OnHit Delegates
			new MessageOnRam(thisGameObject, collision.gameObject);
		}
	}

	public override void _OnHunt(MessageOnHunt msg)
	{	
		// Messages reach every listener, so each handler first checks that it is the target.
		if (thisGameObject != msg.prey)
			return;
		
		if (state == AIState.alert || 
		    state == AIState.run )
			return;
		
		if (state == AIState.fly ||
		    state == AIState.slide ||
		    state == AIState.cargo
		   )
			return;
		// Casts left and right along local right; a miss counts as infinite distance. The penguin
		// turns toward the farther side, e.g. a wall 3 away on the left and 10 on the right turns
		// it right; equal distances keep its direction.
		RaycastHit hit = new RaycastHit();
		Physics.Raycast(thisTransform.position, -thisTransform.right, out hit, Mathf.Infinity); 
		float distanceLeft = hit.collider != null ? hit.distance : Mathf.Infinity;
			
		Physics.Raycast(thisTransform.position, thisTransform.right, out hit, Mathf.Infinity); 
		float distanceRight = hit.collider != null ? hit.distance : Mathf.Infinity;
				
		if (msg.hunter != null && distanceLeft > distanceRight)
			ChangeDirection(DirectionType.left, false);
		else if (msg.hunter != null && distanceLeft < distanceRight)
			ChangeDirection(DirectionType.right, false);
		
		
		// MakeDecision's action switch starts the Alert coroutine for this state.
		RestartDecision(AIState.alert, 0, AnimalAI.DecisionMode.manual);
	}
	
	public override void _OnCatchPrey(MessageOnCatchPrey msg)
	{
		if (thisGameObject != msg.prey)
			return;
		
		// A sliding penguin cannot be caught.
		if (state == AIState.slide)
			return;
		
		grounded = false;
		panicLevel = PanicType.low;
		RestartDecision(AIState.cargo, 0, AnimalAI.DecisionMode.manual);
		
		ProduceFeathers();
		
		//Message: prey on CP
		new MessageOnCheckpointEnter(msg.prey);
	}
	
	public override void _OnDropPrey(MessageOnDropPrey msg)
	{
		if (thisGameObject != msg.prey)
			return;
		
		RestartDecision(AIState.fly, 0, AnimalAI.DecisionMode.manual );
	}
	
	public override void _OnCheckpointEnter(MessageOnCheckpointEnter msg)
	{	
		if (thisGameObject != msg.prey)
			return;
		
		if (state == AIState.cargo)
		{
			// Happens only while carried; the sound is played at a point, not on the penguin that
			// is destroyed below.
			ManagersRunner.GetSound().PlayAudioAtPoint(SoundType.Sfx, sounds.score, thisCollider.bounds.center);
			
			//Message: score
			new MessageOnScorePrey(msg.prey, msg.hunter, scoreItem.score);
			
			ProduceFeathers();	
			ProduceSparkle();
		
			Destroy(msg.prey);
		}
	}
	
	public override void _OnSlideZoneEnter(MessageOnSlideZoneEnter msg)
	{		
		if (thisGameObject != msg.gameObject)
			return;
		
		// Only a moving, running or sliding penguin can use a zone, and a sliding one only if the
		// zone is a booster.
		if (state != AIState.move && 
		    state != AIState.run &&
			//need for booster slidezone
		    state != AIState.slide)
				return;
		
		if (state == AIState.slide && !msg.booster)
			return;
		
		// The penguin must still be before the zone's centre in its direction of travel, and the
		// zone's vector must point the same way, e.g. moving right at x 5 into a zone centred at 8
		// with slideVector.x 10 is accepted; no direction means no slide.
		if (this.moveDirection == DirectionType.right)
		{
			if (thisCollider.bounds.center.x >= msg.slideZoneCollider.bounds.center.x)
				return;
			else if (msg.slideVector.x <= 0)
				return;
		}
		else if (this.moveDirection == DirectionType.left)
		{		
			if (thisCollider.bounds.center.x <= msg.slideZoneCollider.bounds.center.x)
				return;
			
			else if (msg.slideVector.x >= 0)
				return;
		}
		else
			return;
		
		slideVector = msg.slideVector;
		thisCollider.material = physicMaterials.slide;
		
		//Message: SlideZone is used
		new MessageOnSlideZoneUsed(msg.slideZoneCollider);
	
		// A booster mid-slide only queues a boost and keeps the timer; anything else starts a
		// fresh slide, which MakeDecision resets to the start phase.
		if (msg.booster == true && slideState == SlideState.process)
		     slideState = SlideState.boost;
		else
			RestartDecision(AIState.slide, 0, AnimalAI.DecisionMode.manual);
			
	}
	
	
	[System.Serializable]
	public class Sounds
	{
		public AudioClip move;
		public AudioClip run;
		public AudioClip fly;
		public AudioClip alert;
		public AudioClip catched;
		public AudioClip score;
	}
	
	[System.Serializable]
	public class Materials
	{
		/// <summary>
		/// standart is restored when a slide ends; slide is applied on entering a zone.
		/// </summary>
		public PhysicMaterial standart;
		public PhysicMaterial slide;
	}
}
