/*
 * Drives a chicken prey on the Unity main loop as a state machine, using the AnimalAI base it
 * extends. The MakeDecision coroutine picks or keeps a state, runs that state's one-off entry
 * action and then waits timeStep seconds. Update calls the matching per-frame behaviour for the
 * current state each frame. Messenger handlers for hunting, catching, dropping, checkpoints,
 * physics and water force new states through RestartDecision. Water handling counts time spent
 * fully underwater in swimmingTimer and ends in the Sink coroutine, which removes the chicken from
 * the level's possible prey score.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public partial class ChickenAIRunner : AnimalAI {	

	[System.Serializable]
	public enum PredefinedBehaviour { random, moveOnly, moveAndPeck, standAndPeck, standPeckAndTurn }

	/// <summary>
	/// Limits which states the auto decision mode may choose.
	/// </summary>
	public PredefinedBehaviour behaviour;
	public Sounds sounds;
	/// <summary>
	/// Seconds of full submersion that swimmingTimer must exceed before Swim switches to sinking.
	/// </summary>
	public float beforeSinkTime;
	private float swimmingTimer;
	private LevelObjectRunner levelObjectRunner;
	
	//-------------------- AI Logic Driven ---------------
	public ChickenAIRunner()
	{
		beforeSinkTime = 3;
		behaviour = PredefinedBehaviour.random;
		sounds = new Sounds();
	}
	
	public override void Awake()
	{
		base.Awake();
		SetSpeedMultiplier();
		
		levelObjectRunner = GetComponent(typeof(LevelObjectRunner)) as LevelObjectRunner;
	}
	
	
	public override void Start()
	{
		// Subscribes this object to the hunt, ai and physics channels so the _On handlers below
		// can receive their messages.
		Messenger.instance.Listen("hunt", thisGameObject);
		Messenger.instance.Listen("ai", thisGameObject);
		Messenger.instance.Listen("physics", thisGameObject);
		
		// Each chicken gets a random size between 1 and 1.2 times its sprite size, so the sprites
		// in a flock differ.
		float randomScale = UnityEngine.Random.Range(1f,1.2f);
		sprite.SetSize(sprite.width * randomScale, sprite.height * randomScale);
		
		StartCoroutine("MakeDecision");

	}
		
	
	public override void Update()
	{
		if (!ManagersRunner.GetApp().isPlay) return;
		
		// Ground placement is skipped while sinking, so PlaceOnGround cannot pull the body back up
		// while it goes down.
		if (useGroundPlacement && state != AIState.sink) PlaceOnGround();
		DetectWater();
		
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
		}
	}
	
	
	public override void FixedUpdate()
	{
		// Measures how far the current decision's wait has gone; Move compares it with timeStep to
		// end a run.
		if (isMakingDecision) timeStepTimer += Time.deltaTime;
	}
	
	
	
	
	//-------------------- Coroutines ---------------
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
	
	
	protected override IEnumerator MakeDecision()
	{
		while (isMakingDecision)
		{
			// Auto mode draws a new state and a wait of 3 to 5 seconds. In semiauto mode the state
			// and timeStep already set are kept for this round and the next round is auto. In
			// manual mode the loop ends after this wait.
			if (decisionMode == DecisionMode.auto)
			{
				AIState randomState = new AIState();
				
				var states = new System.Collections.Generic.List<AIState>();
				switch (behaviour)
				{
					case PredefinedBehaviour.random:
					states.Add(AIState.move);
					states.Add(AIState.stand);
	                states.Add(AIState.peck);
	                states.Add(AIState.turn);
					// Range with int bounds excludes the upper bound, so each of the four states
					// has a one-in-four chance.
					randomState = states[UnityEngine.Random.Range(0,states.Count)];
					break;
					
					
					case PredefinedBehaviour.moveOnly:
					randomState = AIState.move;
					break;
					
					
					case PredefinedBehaviour.moveAndPeck:
					states.Add(AIState.move);
	                states.Add(AIState.peck);
					randomState = states[UnityEngine.Random.Range(0,states.Count)];
					break;
					
					
					case PredefinedBehaviour.standAndPeck:
					states.Add(AIState.stand);
	                states.Add(AIState.peck);
					randomState = states[UnityEngine.Random.Range(0,states.Count)];
					break;
					
					
					case PredefinedBehaviour.standPeckAndTurn:
					states.Add(AIState.stand);
	                states.Add(AIState.peck);
                    states.Add(AIState.turn);
					randomState = states[UnityEngine.Random.Range(0,states.Count)];
					break;
	            }

	            var randomTimeStep = UnityEngine.Random.Range(3f, 5f);
	            
				SetState(randomState);
				timeStep = randomTimeStep;
				
			}
			else if (decisionMode == DecisionMode.semiauto)
			{
				decisionMode = DecisionMode.auto;
			}
			else if (decisionMode == DecisionMode.manual)
			{
				isMakingDecision = false;
			}
			
			

			// Entry actions run once per decision, for whichever state was chosen or forced,
			// before the wait starts.
			switch (state)
			{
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
			}
			
			// Resets the elapsed time for the new wait.
			timeStepTimer = 0;
			yield return new WaitForSeconds(timeStep);
		}
	}
	
	
		
	public override void Move(DirectionType d)
	{
		// Maps the direction to a sign along the chicken's right axis: left gives -1, right gives
		// 1, anything else 0, which means no movement.
		var dir = 0;
		if (d == DirectionType.left) dir = -1;
		else if (d == DirectionType.right) dir =  1;
		else dir = 0;
		
		
		DetectPits();
		DetectObstacles();
		
		//отмена движения во время разворота
		if (sprite.IsAnimating() && sprite.GetCurAnim().name == "turn") return;
		
		
		if (state == AIState.move || state == AIState.run)
		{
			var moveVector = thisTransform.right * moveSpeed * dir * speedMultiplier;
			// Scaling by deltaTime turns moveSpeed into units per second.
			thisRigidbody.MovePosition(thisRigidbody.position + moveVector * Time.deltaTime);
																		
			Debug.DrawLine(thisRigidbody.position, thisRigidbody.position + moveVector, Color.yellow);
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
			
			// Reads as: timeStep is at least alertRunningTime and less than 0.1 s of it remains.
			// For example, with timeStep 2, alertRunningTime 2 and timeStepTimer 1.95, 0.05 s
			// remains, so the run ends in the damp state.
			if (!(timeStep < alertRunningTime) && !(timeStep-timeStepTimer >= 0.1f)) RestartDecision(AIState.damp, 0, DecisionMode.manual);
		}
		
		CorrectDirection(d);
	}
	
	
	
	public override void Swim()
	{
		sprite.DoAnim("fly");
		CancelAnxiety();
		
		// Time underwater builds up at full rate and drains at half rate when not fully submerged,
		// never below zero. For example, 2 s fully under and then 2 s partly out leaves 1 s.
		if (IsTotalDive()) swimmingTimer += Time.deltaTime;
		else swimmingTimer -= Time.deltaTime * 0.5f;
		swimmingTimer = Mathf.Clamp(swimmingTimer, 0, Mathf.Infinity);
		
		if (IsTotalDive() && swimmingTimer > beforeSinkTime) RestartDecision(AIState.sink, 0, DecisionMode.manual);
	}
	
	
	public override IEnumerator Sink()
	{
		// Raising density on the level object makes the body heavier, so it goes down.
		levelObjectRunner.density += 1;
		
		if (pickableItem) Destroy(pickableItem);
		
		yield return new WaitForSeconds(2);
		
		// The chicken is destroyed only if it is still sinking after the two seconds.
		if (state == AIState.sink)
		{
			ProduceFeathers();
			// This prey can no longer be scored, so the level's maximum prey score drops by its
			// value.
			if (Managers.GetLevel() != null) Managers.GetLevel().maxScoreFromPrey -= scoreItem.score;
			new MessageOnDiePrey();
			Destroy(thisGameObject);
		}
	}
	
	
	public override void SinkUpdate()
	{
		thisTransform.Rotate(Vector3.forward * Time.deltaTime, 0.5f);
	}
	
	
	
	public override void Inside()
	{
		sprite.DoAnim("stand");
	}
	
	
	
	
	
	public override void Stand()
	{
		// Another animation such as peck or turn is left to finish before stand is played again.
		if (sprite.IsAnimating() && sprite.GetCurAnim().name != "stand") return;
		
		sprite.DoAnim("stand");
	}
	
	
	public override void Fly()
	{
		base.Fly();
		
		DoAudioRunner(sounds.fly);
	}
	
	
	public override void Peck()
	{
		sprite.DoAnim("peck");
	}
	
	
	
	
	public override IEnumerator Alert()
	{
		DoAudioRunner(sounds.alert);
		sprite.DoAnim("hide");
		yield return new WaitForSeconds(alertWaitingTime);
		
		// After the alert pause the chicken runs for alertRunningTime, unless it has been caught
		// in the meantime.
		if (state != AIState.cargo) RestartDecision(AIState.run, alertRunningTime, DecisionMode.semiauto);
	}
	
	
	public override void Hide()
	{
		
	}
	
	
	public override void CargoBegin()
	{
		DoAudioRunner(sounds.catched);
		swimmingTimer = 0;
	}

	
	public override void Cargo()
	{
		sprite.DoAnim("fly");
	}
	
	
	
	
	
	public override void _OnHunt(MessageOnHunt msg)
	{
		if (thisGameObject != msg.prey) return;
		
		// States that are already fleeing, airborne, in water or carried ignore further hunt
		// messages.
		if (state == AIState.alert 
			|| state == AIState.run 
			|| state == AIState.fly 
			|| state == AIState.swim 
			|| state == AIState.sink 
			|| state == AIState.cargo) return;
		
		
		var hit = new RaycastHit();
		// Rays cast to the left and right measure the free space on each side, and a miss counts
		// as infinite. The chicken faces the side with more room. When the distances are equal,
		// for example both are misses, its direction is kept.
		Physics.Raycast(thisTransform.position, -thisTransform.right, out hit, Mathf.Infinity);
		var disLeft = hit.collider != null ? hit.distance : Mathf.Infinity;
		Physics.Raycast(thisTransform.position, thisTransform.right, out hit, Mathf.Infinity);
		var disRight = hit.collider != null ? hit.distance : Mathf.Infinity;
		if (msg.hunter && disLeft > disRight) ChangeDirection(DirectionType.left, false);	//убегать от охотника
		
		else if (msg.hunter && disLeft < disRight) ChangeDirection(DirectionType.right, false);	//убегать от охотника
		

		RestartDecision(AIState.alert, 0, DecisionMode.manual);
	}
	
	
	public override void _OnCatchPrey(MessageOnCatchPrey msg)
	{
		if (thisGameObject != msg.prey) return;
		// A chicken that is sinking can no longer be caught.
		if (state == AIState.sink) return;
		
		grounded = false;
		panicLevel = PanicType.low;
		RestartDecision(AIState.cargo, 0, DecisionMode.manual);
		ProduceFeathers();
		// Posts a checkpoint-enter message for this prey. _OnCheckpointEnter scores and removes
		// the prey only when its state is cargo.
		new MessageOnCheckpointEnter(msg.prey);
	}
	
	
	public override void _OnDropPrey(MessageOnDropPrey msg)
	{
		if (thisGameObject != msg.prey) return;
		RestartDecision(AIState.fly, 0, DecisionMode.manual);
	}
	
	
	public override void _OnCheckpointEnter(MessageOnCheckpointEnter msg)
	{
		if (thisGameObject != msg.prey) return;
		if (state == AIState.cargo)
		{
			ManagersRunner.GetSound().PlayAudioAtPoint(SoundType.Sfx, sounds.score, thisCollider.bounds.center);
			new MessageOnScorePrey(msg.prey, msg.hunter, scoreItem.score);
			ProduceFeathers();
			ProduceSparkle();
			Destroy(msg.prey);
		}
		
	}
	
	
	public override void _OnPhysicDisturbComplete(MessageOnPhysicDisturbComplete msg)
	{
		if (thisGameObject != msg.target) return;
		// When a physics push ends during flight, the panic level drops back to low.
		if (state == AIState.fly) panicLevel = PanicType.low;
	}
	
	
	
	public override void _OnWaterZoneEnter(MessageOnWaterZoneEnter msg)
	{
		if (thisGameObject != msg.gameObject) return;
		inWater = true;
		// Keeps the water collider's bounds, which DetectWater and the dive checks can use.
		waterBounds = msg.waterCollider.bounds;
	}
	
	public override void _OnWaterZoneExit(MessageOnWaterZoneExit msg)
	{
		if (thisGameObject != msg.gameObject) return;
		inWater = false;
	}
}
