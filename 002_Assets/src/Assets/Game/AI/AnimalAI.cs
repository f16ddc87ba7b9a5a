/*
 * Base behaviour for a physics-driven animal that runs a state machine (state/prevState) and
 * re-plans through a coroutine started by the name "MakeDecision", which RestartDecision stops and
 * starts again. Collision callbacks gather upward-facing contact normals that PlaceOnGround uses
 * to tilt the body and set grounded. They also raise panic when a fast Physics object hits, which
 * switches the animal to fly until CancelAnxiety finds those objects gone. Direction is shown by
 * the sign of localScale.x, and turn, damp and sensor checks all end by restarting a decision.
 * Behaviour-specific steps are empty virtuals for subclasses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

/// <summary>
/// Awake must run before any method here, since it creates the contactNormals and physicItems lists
/// that the collision callbacks and CancelAnxiety use.
/// </summary>
[Serializable]
[AddComponentMenu("Black Fox/Game/AI/Animal AI")]
public class AnimalAI : AI 
{
	[Serializable]
	public enum PanicType { low, medium, high }
	[Serializable]
	public enum DecisionMode { auto, semiauto, manual }

	public float moveSpeed;
	/// <summary>
	/// Clamped to zero or more in Awake; zero turns off canFly, and under high panic Fly uses this
	/// value directly as upward velocity.
	/// </summary>
	public float jumpForce;
	/// <summary>
	/// Contact normals more than this many degrees from straight up are not stored as ground.
	/// </summary>
	public float maxPitchAngle;
	public float alertWaitingTime;
	public float alertRunningTime;
	/// <summary>
	/// Added to the level's fixedNoise when running starts and removed when it stops.
	/// </summary>
	public float alertNoise;
	public bool useGroundPlacement;
	public Transform[] feathers;
	/// <summary>
	/// How many feathers each ProduceFeathers call spawns; only used when feathers has entries.
	/// </summary>
	public int feathersQuant;
	public float featherImpulseForce;

	/// <summary>
	/// Only when true does a hit from a fast Physics object trigger panic and flight.
	/// </summary>
	protected bool canFly;
	/// <summary>
	/// Rewritten by every PlaceOnGround call: true exactly when contactNormals holds at least one
	/// entry.
	/// </summary>
	protected bool grounded;
	protected bool inWater;
	/// <summary>
	/// Tracks whether alertNoise is currently added, so ProduceNoise adds and removes it only once
	/// per run.
	/// </summary>
	protected bool isRun;
	protected bool isMakingDecision;
	/// <summary>
	/// Delay MakeDecision waits; RestartDecision(s) keeps the current value.
	/// </summary>
	protected float timeStep;
	protected float timeStepTimer;
	protected float speedMultiplier;
	protected AIState state;
	protected AIState prevState;
	protected PanicType panicLevel;
	protected DecisionMode decisionMode;
	/// <summary>
	/// Rounded ground normals collected in OnCollisionStay; PlaceOnGround drops the oldest while
	/// more than three remain.
	/// </summary>
	protected List<Vector3> contactNormals;
	/// <summary>
	/// Objects whose collisions with this animal are switched off during panic; CancelAnxiety
	/// switches them back on.
	/// </summary>
	protected List<GameObject> physicItems;
	protected Bounds waterBounds;

	/// <summary>
	/// Inspector defaults; the empty feathers array means ProduceFeathers spawns nothing until
	/// prefabs are assigned.
	/// </summary>
	public AnimalAI() : base()
	{
		moveSpeed = 1;
		moveDirection = AI.DirectionType.none;
		jumpForce = 10;
		maxPitchAngle = 45;
		alertWaitingTime = 1;
		alertRunningTime = 1;
		alertNoise = 0.5f;
		useGroundPlacement = true;
		feathersQuant = 5;
		featherImpulseForce = 5;
		feathers = new Transform[0];
	}

	/// <summary>
	/// Resets runtime state to idle, low panic and auto decision mode.
	/// </summary>
	override public void Awake()
	{
		base.Awake();
		jumpForce = Mathf.Clamp(jumpForce, 0, Mathf.Infinity);
		canFly = jumpForce <= 0 ? false : true;
		prevMoveDirection = AI.DirectionType.none;
		timeStep = 0;
		timeStepTimer = 0;
		state = AIState.idle;
		prevState = state;
		panicLevel = PanicType.low;
		grounded = false;
		inWater = false;
		decisionMode = DecisionMode.auto;
		isMakingDecision = true;
		contactNormals = new List<Vector3>();
		physicItems = new List<GameObject>();
	}
	
	/// <summary>
	/// Under high panic only the vertical velocity is replaced, so horizontal motion carries on.
	/// CancelAnxiety runs last and may drop panic back to low once no tracked object is nearby.
	/// </summary>
	public virtual void Fly()
	{
		sprite.DoAnim("fly");
		if (panicLevel == PanicType.high)
		{
			Vector3 velocity = thisRigidbody.velocity;
			velocity.y = jumpForce;
			thisRigidbody.velocity = velocity;
		}
		if (grounded && panicLevel != PanicType.high)
			RestartDecision(AIState.stand, 1.0f);
		CancelAnxiety();
	}
	
	/// <summary>
	/// The completion delegate is set before playing, so DampComplete runs when the animation ends.
	/// </summary>
	protected virtual void Damp()
	{
		sprite.SetAnimCompleteDelegate(delegate { DampComplete(); });
		sprite.PlayAnim("damp");
	}

	/// <summary>
	/// Clears the delegate so later animations do not call back here; a carried (cargo) animal
	/// keeps its state.
	/// </summary>
	private void DampComplete()
	{
		sprite.SetAnimCompleteDelegate(null);
		if (state != AIState.cargo)
			RestartDecision(AIState.idle);
	}

	protected virtual void SetState()
	{
		SetState(AIState.idle);
	}
	
	/// <summary>
	/// Keeps the outgoing state in prevState.
	/// </summary>
	protected virtual void SetState(AIState s)
	{
		prevState = state;
		state = s;
	}
	
	public virtual AIState GetState()
	{
		return state;
	}

	protected virtual void ChangeDirection()
	{
		ChangeDirection(AI.DirectionType.random, true);
	}
	
	protected virtual void ChangeDirection(AI.DirectionType dir)
	{
		ChangeDirection(dir, true);
	}
	
	/// <summary>
	/// A random pick casts Random.Range(0, 2) to DirectionType, so only the enum's values 0 and 1
	/// can be chosen.
	/// </summary>
	protected virtual void ChangeDirection(AI.DirectionType dir, bool animate)
	{
		prevMoveDirection = moveDirection;
		if (dir == DirectionType.random)
        	moveDirection = (DirectionType)UnityEngine.Random.Range(0, 2);
     	else 
     		moveDirection = dir;
     		
		// Flips when the facing sign disagrees with the new direction; the right-facing case also
		// needs the direction to have changed. With no flip needed, the decision restarts in idle.
		if ((thisTransform.localScale.x > 0 && moveDirection == AI.DirectionType.left) ||
	    	(thisTransform.localScale.x < 0 && moveDirection == AI.DirectionType.right && moveDirection != prevMoveDirection))
		{
			// Animated turns flip the scale halfway: TurnComplete flips, then plays "turn" in
			// reverse. A non-animated flip is instant and does not restart the decision.
			if (animate)
			{
				sprite.SetAnimCompleteDelegate(delegate { TurnComplete(); });
				sprite.PlayAnim("turn");
			}
			else if (!animate)
			{
				Vector3 scale = thisTransform.localScale;
				scale.x = scale.x * (-1);
				thisTransform.localScale = scale;
			}
		}
		else
			RestartDecision(AIState.idle);
	}

	private void TurnComplete()
	{
		Vector3 scale = thisTransform.localScale;
		scale.x = scale.x * (-1);
		thisTransform.localScale = scale;
		sprite.SetAnimCompleteDelegate(delegate { TurnReverseComplete(); });
		sprite.PlayAnimInReverse("turn");
	}

	/// <summary>
	/// Returns to idle only if the state is still turn, so a state set during the animation is
	/// kept.
	/// </summary>
	private void TurnReverseComplete()
	{
		sprite.SetAnimCompleteDelegate(null);
		if (state == AIState.turn)
			RestartDecision(AIState.idle);
	}
	
	/// <summary>
	/// Records the direction without flipping the sprite or restarting a decision.
	/// </summary>
	protected virtual void SetDirection(AI.DirectionType d)
	{
		prevMoveDirection = moveDirection;
		moveDirection = d;
	}
	
	/// <summary>
	/// Fixes only the facing sign; state and moveDirection are left as they are.
	/// </summary>
	protected virtual void CorrectDirection(AI.DirectionType d)
	{
		if ((thisTransform.localScale.x < 0 && d == DirectionType.right) ||
			(thisTransform.localScale.x > 0 && d == DirectionType.left))
		{
			Vector3 scale = thisTransform.localScale;
			scale.x = scale.x * (-1);
			thisTransform.localScale = scale;
			Trace("Chicken direction was corrected");
		}
	}
	
	/// <summary>
	/// Casts a sphere down from the leading edge. With extents (1, 2) moving right, it starts at
	/// center+1 on x with radius 0.5 and reaches 2.5 down. Returns true when ground is found; when
	/// there is none while moving or running, the animal reverses.
	/// </summary>
	protected virtual bool DetectPits()
	{
		RaycastHit hit = new RaycastHit();
		Vector3 dir = new Vector3();
		float feet = thisCollider.bounds.extents.y;
		if (moveDirection == DirectionType.left)
			dir = Vector3.left;
		else if (moveDirection == DirectionType.right)
			dir = Vector3.right;
			
		float width = thisCollider.bounds.extents.x * 0.5f;
		Vector3 start = thisCollider.bounds.center + new Vector3(thisCollider.bounds.extents.x * dir.x, 0, 0);
        float distance = width + feet;
        var result = Physics.SphereCast(start, width, Vector3.down, out hit, distance, 1 << LayerMask.NameToLayer("Physics"));
		if (!result)
			if ((state == AIState.move || state == AIState.run))
				if (moveDirection == DirectionType.left)
					ChangeDirection(DirectionType.right);
				else if (moveDirection == DirectionType.right)
					ChangeDirection(DirectionType.left);
		return result;
	}
	
	/// <summary>
	/// Casts a sphere forward against the Physics and Bounds layers. With extents.y 2, the radius
	/// is 1, the start is 0.9 above center, and the reach is 1.1. A hit reverses the direction.
	/// </summary>
	protected virtual void DetectObstacles()
	{
		RaycastHit hit = new RaycastHit();
		Vector3 dir = new Vector3();
		float dist = 0.1f;
		if (moveDirection == DirectionType.left)
			dir = Vector3.left;
		else if (moveDirection == DirectionType.right)
			dir = Vector3.right;
			
		float radius = thisCollider.bounds.extents.y * 0.5f;
		Vector3 start = thisCollider.bounds.center + new Vector3(0, radius - 0.1f, 0);
        float distance = radius + dist;
        var result = Physics.SphereCast(start, radius, dir, out hit, distance, 1 << LayerMask.NameToLayer("Physics") | 1 << LayerMask.NameToLayer("Bounds"));
		if (result)
			if (moveDirection == DirectionType.left)
				ChangeDirection(DirectionType.right);
			else if (moveDirection == DirectionType.right)
				ChangeDirection(DirectionType.left);
	}
	
	/// <summary>
	/// Sinking, carried, hidden or diving animals skip the check. Swimming ends when the animal
	/// leaves water, or is grounded without its center below the surface. Otherwise a submerged
	/// animal notifies Managers.GetAss() and swims at once in manual mode.
	/// </summary>
	protected virtual void DetectWater()
	{
		if (state == AIState.sink || state == AIState.cargo || state == AIState.hide || state == AIState.dive)
			return;
		switch (state)
		{
		case AIState.swim:
			if (!inWater || (!IsTotalDive() && grounded))
				RestartDecision(AIState.idle);
			break;
		default:
			if (inWater && IsTotalDive())
			{
				Managers.GetAss().ReactOnPreyInWater(thisGameObject);
				RestartDecision(AIState.swim, 0, DecisionMode.manual);
			}
			break;
		}
	}
	
	protected virtual void CancelAnxiety()
	{
		CancelAnxiety(PanicType.low);
	}
	
	/// <summary>
	/// Each nearby Physics collider is matched against physicItems, whose destroyed entries are
	/// pruned during the scan. Panic lowers and collisions return only when none of the tracked
	/// objects still overlaps; otherwise nothing changes.
	/// </summary>
	protected virtual void CancelAnxiety(AnimalAI.PanicType panicLevel)
	{
		Collider[] nearItems = Physics.OverlapSphere(thisCollider.bounds.center, thisCollider.bounds.extents.x, 1 << (LayerMask.NameToLayer("Physics")));
		List<GameObject> objects = new List<GameObject>();
		GameObject physicItem = null;
		foreach (Collider item in nearItems)
		{
			GameObject nearObject = item.gameObject;
			for (int i = physicItems.Count - 1; i >= 0; i--)
			{
				physicItem = physicItems[i];
				if (!physicItem)
					physicItems.RemoveAt(i);
				if (nearObject == physicItem)
					objects.Add(physicItem);
			}
		}
		if (objects.Count == 0)
		{
			foreach (GameObject item in physicItems)
			{
				physicItem = item;
				if (physicItem)
				{
					Physics.IgnoreCollision(physicItem.collider, thisCollider, false);
				}
			}
			physicItems.Clear();
			this.panicLevel = panicLevel;
		}
	}
	
	/// <summary>
	/// Edge-triggered, so this can be called every frame without adding noise again; nothing
	/// changes when the level's isNoise is off.
	/// </summary>
	protected virtual void ProduceNoise()
	{
		if (state == AIState.run && isRun == false)
		{
			isRun = true;
			if (Managers.GetLevel().isNoise)
				Managers.GetLevel().fixedNoise += alertNoise;
		}
		else if (state != AIState.run && isRun == true)
		{
			isRun = false;
			if (Managers.GetLevel().isNoise)
				Managers.GetLevel().fixedNoise -= alertNoise;
		}
	}

	/// <summary>
	/// Each feather gets a random prefab and a random z rotation. The impulse is relative, so it
	/// pushes along that random heading and spins about local forward. A failed spawn is skipped.
	/// </summary>
	protected virtual void ProduceFeathers()
	{
		Vector3 pos = thisCollider.bounds.center;
		if (feathers.Length > 0)
			for (int i = 0; i < feathersQuant; i++)
			{
				Transform featherTransform = PoolManager.Pools["Particles"].Spawn(feathers[UnityEngine.Random.Range(0, feathers.Length)], 
					pos, Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360)));
				if (!featherTransform)
					continue;				
				Rigidbody feather = featherTransform.rigidbody;
				if (feather)
				{
					feather.AddRelativeForce(featherImpulseForce * Vector3.left, ForceMode.Impulse);
					feather.AddRelativeTorque(featherImpulseForce * Vector3.forward, ForceMode.Impulse);
				}
				else
					D.LogWarning("Feather without Rigidbody generated");
			}
	}
	
	/// <summary>
	/// Spawns the score item's sparkle and smoke only where they are assigned.
	/// </summary>
	protected virtual void ProduceSparkle()
	{
		Vector3 pos = thisCollider.bounds.center;
		if (scoreItem.sparkle)
			PoolManager.Pools["Particles"].Spawn(scoreItem.sparkle,
				pos, Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360)));
		if (scoreItem.smoke)
			PoolManager.Pools["Particles"].Spawn(scoreItem.smoke,
				pos, Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360)));
	}

	protected virtual void PlaceOnGround()
	{
		PlaceOnGround(4f);
	}

	/// <summary>
	/// Aligns up with the summed ground normals. For example, (0,1,0) plus (0.5,0.87,0) gives a
	/// partial tilt toward the slope. With no contacts it eases back to identity. At the default
	/// speed 4 and 50 fps, each call closes 8% of the gap.
	/// </summary>
	protected virtual void PlaceOnGround(float correctionSpeed)
	{
		Trace("Animal: contactNormals = " + contactNormals.Count);
		bool inGround = Physics.CheckSphere(thisCollider.bounds.center, thisCollider.bounds.extents.x + 0.1f, 1 << LayerMask.NameToLayer("Physics"));
		if (contactNormals.Count > 0)
			grounded = true;
		else 
			grounded = false;
		Vector3 norm = Vector3.zero;
		foreach (Vector3 vec in contactNormals)
			norm += vec;
		Quaternion poseRotation;
		if (grounded && norm != Vector3.zero)
			poseRotation = Quaternion.FromToRotation(Vector3.up, norm);
		else
			poseRotation = Quaternion.identity;
		thisTransform.rotation = Quaternion.Slerp(thisTransform.rotation, poseRotation, Time.deltaTime * correctionSpeed);
		if (contactNormals.Count > 3)
			contactNormals.RemoveAt(0);
	}
	
	/// <summary>
	/// True when the collider center is below waterBounds.max.y; a center exactly at that height
	/// counts as not submerged.
	/// </summary>
	protected virtual bool IsTotalDive()
	{
		return thisCollider.bounds.center.y - waterBounds.max.y >= 0 ? false : true;
	}
	
	protected virtual void RestartDecision(AIState s)
	{
		RestartDecision(s, timeStep);
	}
	
	protected virtual void RestartDecision(AIState s, float t)
	{
		RestartDecision(s, t, DecisionMode.semiauto);
	}
	
	/// <summary>
	/// Auto mode leaves state and timeStep untouched, while semiauto and manual set both. The
	/// coroutine is stopped and started again by name, so any pending wait starts over.
	/// </summary>
	protected virtual void RestartDecision(AIState s, float t, DecisionMode mode)
	{
		if (!isMakingDecision)
			isMakingDecision = true;
		StopCoroutine("MakeDecision");
		decisionMode = mode;
		if (mode != DecisionMode.auto)
		{
			SetState(s);
			timeStep = t;
		}
		StartCoroutine("MakeDecision");
	}
	
	protected virtual void StopDecision()
	{
		StopCoroutine("MakeDecision");
	}
	
	/// <summary>
	/// Only waits timeStep here; it must be started by name, or StopCoroutine("MakeDecision")
	/// cannot stop it.
	/// </summary>
	protected virtual IEnumerator MakeDecision()
	{
		yield return new WaitForSeconds(timeStep);
	}
	
	/// <summary>
	/// A new random value is drawn on each call: 1 for low, 1.1 to 1.5 for medium, 5 to 7 for high
	/// panic.
	/// </summary>
	protected virtual void SetSpeedMultiplier()
	{
		if (panicLevel == PanicType.low)
			speedMultiplier = 1;
		else if (panicLevel == PanicType.medium)
			speedMultiplier = UnityEngine.Random.Range(1.1f, 1.5f);
		else if (panicLevel == PanicType.high)
			speedMultiplier = UnityEngine.Random.Range(5f, 7f);
	}

	/// <summary>
	/// Normals are rounded to two decimals so that near-equal ones are not stored twice. With
	/// maxPitchAngle 45, the normal (0.71,0.70,0) is about 45.4 degrees from up and is not stored.
	/// </summary>
	override public void OnCollisionStay(Collision collision)
	{
		GameObject obj = collision.gameObject;
		Rigidbody objRigidbody = collision.rigidbody;
		Vector3 norm;
		if (useGroundPlacement && obj.layer == LayerMask.NameToLayer("Physics"))
		{
			ContactPoint[] contacts = collision.contacts;
			int i = 0;
        	for (int len = contacts.Length; i < len; i++)
			{
				norm = new Vector3();
				norm.x = (float)System.Math.Round(contacts[i].normal.x, 2);
				norm.y = (float)System.Math.Round(contacts[i].normal.y, 2);
				norm.z = (float)System.Math.Round(contacts[i].normal.z, 2);
				if (Vector3.Angle(norm, Vector3.up) < maxPitchAngle && !contactNormals.Contains(norm))
					contactNormals.Add(norm);
			}
		}
		// Swimming, sinking, diving, hiding and sliding animals collect ground but never panic
		// from hits.
		if (state == AIState.swim || state == AIState.sink)
			return;
		if (state == AIState.dive || state == AIState.hide || state == AIState.slide)
			return;
		bool objMovingFast = false;
		// Squared speed above 2 means moving faster than about 1.41 units per second.
		if (objRigidbody)
			if (objRigidbody.velocity.sqrMagnitude > 2)
				objMovingFast = true;
		// The collision is switched off so the object passes through; it is tracked for
		// CancelAnxiety, and flight starts at once unless the animal is already flying.
		if (canFly && obj.layer == LayerMask.NameToLayer("Physics"))
		{
			if (objMovingFast)
			{
				Physics.IgnoreCollision(thisCollider, collision.collider);
				if (!physicItems.Contains(obj))
					physicItems.Add(obj);
				panicLevel = PanicType.high;
				if (state != AIState.fly)
					RestartDecision(AIState.fly, 0, DecisionMode.manual);
			}
		}
	}

	/// <summary>
	/// A sliding animal off the ground keeps its normals. Otherwise leaving the ground, being
	/// carried or flying clears them, so the next PlaceOnGround reports not grounded.
	/// </summary>
	override public void OnCollisionExit(Collision collision)
	{
		bool inGround = Physics.CheckSphere(thisCollider.bounds.center, thisCollider.bounds.extents.x, 1 << LayerMask.NameToLayer("Physics"));
		if (!inGround && state == AIState.slide)
			return;
		if (!inGround || state == AIState.cargo || state == AIState.fly)
			contactNormals.Clear();
	}

	/// <summary>
	/// Draws the obstacle probe in magenta and the pit probe in red for the current moveDirection,
	/// only while playing.
	/// </summary>
	override public void OnDrawGizmosSelected()
	{
		if (!Application.isPlaying)
			return;
		Vector3 dir = new Vector3();
		float dist = 0.1f;
		if (moveDirection == DirectionType.left)
			dir = Vector3.left;
		else if (moveDirection == DirectionType.right)
			dir = Vector3.right;
		Gizmos.color = Color.white;
		Gizmos.DrawRay(thisCollider.bounds.center, thisTransform.up);
		float radius = thisCollider.bounds.extents.y * 0.5f;
		Vector3 start = thisCollider.bounds.center + new Vector3(0, radius - 0.1f, 0);
        float distance = thisCollider.bounds.extents.x + dist;
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireSphere(start, radius);
		Gizmos.DrawRay(start, dir * distance);
		Gizmos.DrawRay(start - new Vector3(0, radius, 0), dir * distance);
		Gizmos.DrawRay(start + new Vector3(0, radius, 0), dir * distance);
		dist = thisCollider.bounds.extents.y;
		radius = thisCollider.bounds.extents.x * 0.5f;
		start = thisCollider.bounds.center + new Vector3(thisCollider.bounds.extents.x * dir.x, 0, 0);
        distance = thisCollider.bounds.extents.y + dist;
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(start, radius);
		Gizmos.DrawRay(start, Vector3.down * distance);
		Gizmos.DrawRay(start - new Vector3(radius, 0), Vector3.down * distance);
		Gizmos.DrawRay(start + new Vector3(radius, 0), Vector3.down * distance);
	}
	
	/// <summary>
	/// Goes back to idle after the current timeStep, in semiauto mode.
	/// </summary>
	public virtual void OnEscapeFromBox()
	{
		RestartDecision(AIState.idle);
	}

	/// <summary>
	/// Switches to inside at once in manual mode.
	/// </summary>
	public virtual void OnEnterToBox()
	{
		RestartDecision(AIState.inside, 0, DecisionMode.manual);
	}

	// The species (Chicken, Duck, Penguin and their Runner versions) fill these in.
	public virtual void FixedUpdate() {}
	public virtual void Move(AI.DirectionType d) {}
	public virtual void Stand() {}
	public virtual void Inside() {}
	public virtual void Cargo() {}
	public virtual void CargoBegin() {}
	public virtual void Hide() {}
	public virtual void Swim() {}
	public virtual void SinkUpdate() {}
	public virtual void Peck() {}
	public virtual void Plume() {}
	public virtual void Dance() {}
	public virtual void Dive() {}
	public virtual void Slide() {}
	/// <summary>
	/// These coroutine hooks end at once in the base class.
	/// </summary>
	public virtual IEnumerator Alert() { yield break; }
	public virtual IEnumerator Sink() { yield break; }
	protected virtual void UpdateOpticZonesActivity() {}

	/// <summary>
	/// Message handlers do nothing here; subclasses override the ones they react to.
	/// </summary>
	public virtual void _OnHunt(MessageOnHunt msg) {}
	public virtual void _OnCatchPrey(MessageOnCatchPrey msg) {}
	public virtual void _OnDropPrey(MessageOnDropPrey msg) {}
	public virtual void _OnCheckpointEnter(MessageOnCheckpointEnter msg) {}
	public virtual void _OnPhysicDisturbComplete(MessageOnPhysicDisturbComplete msg) {}
	public virtual void _OnWaterZoneEnter(MessageOnWaterZoneEnter msg) {}
	public virtual void _OnWaterZoneExit(MessageOnWaterZoneExit msg) {}
	public virtual void _OnSlideZoneEnter(MessageOnSlideZoneEnter msg) {}

	/// <summary>
	/// Empty override of the base AI's Main.
	/// </summary>
	override public void Main() {}
	
}
