using System;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

[Serializable]
[AddComponentMenu("Black Fox/Game/AI/Animal AI")]
public class AnimalAI : AI 
{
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
	}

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
	
	override protected void Fly()
	{
		sprite.DoAnim("fly");
		if (panicLevel == PanicType.high)
		{
			float y = jumpForce;
			Vector3 velocity = thisRigidbody.velocity;
			velocity.y = y;
			thisRigidbody.velocity = velocity;
		}
		if (grounded && panicLevel != PanicType.high)
			RestartDecision(AIState.stand, 1.0f);
		CancelAnxiety();
	}
	
	override protected void Damp()
	{
		sprite.SetAnimCompleteDelegate(delegate { DampComplete(); });
		sprite.PlayAnim("damp");
	}

	private void DampComplete()
	{
		sprite.SetAnimCompleteDelegate(null);
		if (state != AIState.cargo)
			RestartDecision(AIState.idle);
	}

	override protected void SetState()
	{
		SetState(AIState.idle);
	}
	
	override protected void SetState(AIState s)
	{
		prevState = state;
		state = s;
	}
	
	override public AIState GetState()
	{
		return state;
	}

	override protected void ChangeDirection()
	{
		ChangeDirection(AI.DirectionType.random, true);
	}
	
	override protected void ChangeDirection(AI.DirectionType dir)
	{
		ChangeDirection(dir, true);
	}
	
	override protected void ChangeDirection(AI.DirectionType dir, bool animate)
	{
		prevMoveDirection = moveDirection;
		if (dir == DirectionType.random)
        	moveDirection = (DirectionType)UnityEngine.Random.Range(0, 2);
     	else 
     		moveDirection = dir;
     		
		if ((thisTransform.localScale.x > 0 && moveDirection == AI.DirectionType.left) ||
	    	(thisTransform.localScale.x < 0 && moveDirection == AI.DirectionType.right && moveDirection != prevMoveDirection))
		{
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

	private void TurnReverseComplete()
	{
		sprite.SetAnimCompleteDelegate(null);
		if (state == AIState.turn)
			RestartDecision(AIState.idle);
	}
	
	override protected void SetDirection(AI.DirectionType d)
	{
		prevMoveDirection = moveDirection;
		moveDirection = d;
	}
	
	override protected void CorrectDirection(AI.DirectionType d)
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
	
	override protected bool DetectPits()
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
	
	override protected void DetectObstacles()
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
	
	override protected void DetectWater()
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
	
	override protected void CancelAnxiety()
	{
		CancelAnxiety(PanicType.low);
	}
	
	override protected void CancelAnxiety(AnimalAI.PanicType panicLevel)
	{
		Collider[] nearItems = Physics.OverlapSphere(thisCollider.bounds.center, thisCollider.bounds.extents.x, 1 << (LayerMask.NameToLayer("Physics")));
		List<GameObject> objects = new List<GameObject>();
		GameObject theEnd = null;
		foreach (Collider item in nearItems)
		{
			GameObject l = item.gameObject;
			for (int i = physicItems.Count - 1; i >= 0; i--)
			{
				theEnd = physicItems[i];
				if (!theEnd)
					physicItems.RemoveAt(i);
				if (l == theEnd)
					objects.Add(theEnd);
			}
		}
		if (objects.Count == 0)
		{
			foreach (GameObject item in physicItems)
			{
				theEnd = item as GameObject;
				if (theEnd)
				{
					Physics.IgnoreCollision(theEnd.collider, thisCollider, false);
				}
			}
			physicItems.Clear();
			this.panicLevel = panicLevel;
		}
	}
	
	override protected void ProduceNoise()
	{
		bool val = true;
		if (state == AIState.run && isRun == false)
		{
			isRun = true;
			if (Managers.GetLevel().isNoise)
				Managers.GetLevel().fixedNoise += alertNoise;
		}
		else if (state != AIState.run && isRun == val)
		{
			isRun = false;
			if (Managers.GetLevel().isNoise)
				Managers.GetLevel().fixedNoise -= alertNoise;
		}
	}

	override protected void ProduceFeathers()
	{
		Vector3 pos = thisCollider.bounds.center;
		if (feathers.Length > 0)
			for (int i = 0; i < feathersQuant; i++)
			{
				Transform anElement = PoolManager.Pools["Particles"].Spawn(feathers[UnityEngine.Random.Range(0, feathers.Length)], 
					pos, Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360)));
				if (!anElement)
					continue;				
				Rigidbody feather = anElement.rigidbody;
				if (feather)
				{
					feather.AddRelativeForce(featherImpulseForce * Vector3.left, ForceMode.Impulse);
					feather.AddRelativeTorque(featherImpulseForce * Vector3.forward, ForceMode.Impulse);
				}
				else
					D.LogWarning("Feather without Rigidbody generated");
			}
	}
	
	override protected void ProduceSparkle()
	{
		Vector3 pos = thisCollider.bounds.center;
		if (scoreItem.sparkle)
			PoolManager.Pools["Particles"].Spawn(scoreItem.sparkle,
				pos, Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360)));
		if (scoreItem.smoke)
			PoolManager.Pools["Particles"].Spawn(scoreItem.smoke,
				pos, Quaternion.Euler(0,0,UnityEngine.Random.Range(0,360)));
	}

	override protected void PlaceOnGround()
	{
		PlaceOnGround(4f);
	}

	override protected void PlaceOnGround(float correctionSpeed)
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
	
	override protected bool IsTotalDive()
	{
		return thisCollider.bounds.center.y - waterBounds.max.y >= 0 ? false : true;
	}
	
	override protected void RestartDecision(AIState s)
	{
		RestartDecision(s, timeStep);
	}
	
	override protected void RestartDecision(AIState s, float t)
	{
		RestartDecision(s, t, DecisionMode.semiauto);
	}
	
	override protected void RestartDecision(AIState s, float t, DecisionMode mode)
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
	
	override protected void StopDecision()
	{
		StopCoroutine("MakeDecision");
	}
	
	override protected IEnumerator MakeDecision()
	{
		yield return new WaitForSeconds(timeStep);
	}
	
	override protected void SetSpeedMultiplier()
	{
		if (panicLevel == PanicType.low)
			speedMultiplier = 1;
		else if (panicLevel == PanicType.medium)
			speedMultiplier = UnityEngine.Random.Range(1.1f, 1.5f);
		else if (panicLevel == PanicType.high)
			speedMultiplier = UnityEngine.Random.Range(5f, 7f);
	}

	override public void OnCollisionStay(Collision collision)
	{
		GameObject obj = collision.gameObject;
		Rigidbody obj_rigb = collision.rigidbody;
		Vector3 norm;
		if (useGroundPlacement && obj.layer == LayerMask.NameToLayer("Physics"))
		{
			ContactPoint[] contacts = collision.contacts;
			int i = 0;
        	for (int len = contacts.Length; i < len; i++)
			{
				norm = new Vector3();
				norm.x = (float)Math.Round(contacts[i].normal.x, 2);
				norm.y = (float)Math.Round(contacts[i].normal.y, 2);
				norm.z = (float)Math.Round(contacts[i].normal.z, 2);
				if (Vector3.Angle(norm, Vector3.up) < maxPitchAngle && !contactNormals.Contains(norm))
					contactNormals.Add(norm);
			}
		}
		if (state == AIState.swim || state == AIState.sink)
			return;
		if (state == AIState.dive || state == AIState.hide)
			return;
		bool flag = false;
		if (obj_rigb)
			if (obj_rigb.velocity.sqrMagnitude > 2)
				flag = true;
		if (canFly && obj.layer == LayerMask.NameToLayer("Physics"))
		{
			if (flag)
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

	override public void OnCollisionExit(Collision collision)
	{
		bool inGround = Physics.CheckSphere(thisCollider.bounds.center, thisCollider.bounds.extents.x, 1 << LayerMask.NameToLayer("Physics"));
		if (!inGround && state == AIState.slide)
			return;
		if (!inGround || state == AIState.cargo || state == AIState.fly)
			contactNormals.Clear();
	}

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
	
	override public void OnEscapeFromBox()
	{
		RestartDecision(AIState.idle);
	}

	override public void OnEnterToBox()
	{
		RestartDecision(AIState.inside, 0, DecisionMode.manual);
	}

	override public void Main() {}
	
}
