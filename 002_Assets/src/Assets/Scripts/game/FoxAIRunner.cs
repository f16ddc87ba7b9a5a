/*
 * Runs the fox as a state machine. Physics callbacks record ground contacts in bottomObjects and
 * contactNormals, and each Update first turns them into smashed and landed flags in PlaceOnGround,
 * which can switch between idle, stand, land and push. Update then runs one routine for the
 * current state; each routine picks a sub-sprite of superSprite, sets its offsets and plays or
 * poses an animation. One-shot states (score, smash, land, the throws) register an
 * animation-complete delegate that moves the state on, usually back to idle. Message handlers
 * drive catching, carrying, dropping, scoring and getting hurt, and pickableItems holds the items
 * in reach for the catch.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

[Serializable]
public class FoxAIRunner: AI
{
	/// <summary>
	/// Clips set in the inspector; one clip from hitItem is chosen at random on each hard impact.
	/// </summary>
	[Serializable]
	public class Sounds
	{
		public AudioClip[] hitItem;
		public AudioClip hurt;
		public AudioClip success;
		public AudioClip targetSelection;
		public AudioClip catchPrey;
		public AudioClip pickItem;
		public AudioClip[] startMove;
	}
	
	/// <summary>
	/// Per-state sprite offsets. Field initializers run before the constructor body, so zCargo and
	/// zThrow both start at zDefault (-0.2) unless changed afterwards.
	/// </summary>
	[Serializable]
	public class SpriteOffset
	{
		public float yDefault;
		public float yStand = -0.27F;
		public float zDefault = -0.2F;
		public float zCatch = -0.5F;
		public float zCargo;
		public float zThrow;
		
		public SpriteOffset()
		{
			zCargo = zDefault;
			zThrow = zDefault;
		}
	}
	
	/// <summary>
	/// score is set to 2, so idle is 0, no member has the value 1, and the rest count on from 3
	/// (cargo = 3 up to throwHorizontal = 13).
	/// </summary>
	[Serializable]
	public enum AIState
	{
		idle,
		score = 2,
		cargo,
		dangle,
		catching,
		smash,
		land,
		stand,
		hurt,
		push,
		throwUp,
		throwDown,
		throwHorizontal
	}
	
	/// <summary>
	/// Scales the dangle speed threshold (4 * sensitivity). When it is below 1, Swing also divides
	/// the tail speed factor by it.
	/// </summary>
	public float sensitivity = 1.0F;
	
	/// <summary>
	/// turnSensitivity is the rightward speed that starts a turn while idle. walkSensitivity is the
	/// turn threshold while standing and the speed that splits the stand animation from the walk
	/// animation.
	/// </summary>
	public float turnSensitivity = 10;
	public float walkSensitivity = 1;
	/// <summary>
	/// Compared against horizontal input and against the x of the summed contact normal in Push.
	/// </summary>
	public float pushSensitivity = 0.1F;
	/// <summary>
	/// Seconds of slow movement before idle becomes dangle.
	/// </summary>
	public float waitBeforeDangle = 2;
	public float catchImpulseForce = 10;
	public float rushSpeed = 1;
	public float rushSpeedMax = 25;
	/// <summary>
	/// Multiplies the drop direction sent with MessageOnDropPrey.
	/// </summary>
	public float shotForce = 20;
	
	[HideInInspector]
	public bool catchBtn;
	
	[HideInInspector]
	public bool rushReady = true;
	
	[HideInInspector]
	public bool isPedantAchi = true;
	
	[HideInInspector]
	public bool isHurt;
	
	/// <summary>
	/// state chooses the Update branch. prevState is overwritten on every SetState call, even when
	/// the state does not change.
	/// </summary>
	private FoxAIRunner.AIState state;
	private FoxAIRunner.AIState prevState;
	
	private List<GameObject> pickableItems;
	private List<GameObject> fingerTargets;
	
	private GameObject selectedTarget;
	
	/// <summary>
	/// Physics-layer objects touched with a landing or wall-like normal. When this list empties,
	/// the ground states fall back to idle.
	/// </summary>
	private List<GameObject> bottomObjects;
	
	/// <summary>
	/// Distinct rounded normals from OnCollisionStay. The capacity leaves room for the count to
	/// pass contactNormalsMax before PlaceOnGround trims it.
	/// </summary>
	private List<Vector3> contactNormals;
	/// <summary>
	/// Vector sum of contactNormals, rebuilt each frame in PlaceOnGround.
	/// </summary>
	private Vector3 contactNormalSum;
	private int contactNormalsMax = 3;
	
	private bool smashed;
	private bool landed;
	
	/// <summary>
	/// Accumulates seconds spent below the dangle speed.
	/// </summary>
	private float dangleTimer;
	
	public FoxAIRunner.Sounds sounds;
	
	private int catchAttemptsCounter;
	
	private FoxHandlerRunner foxHandler;
	
	private GameObject propeller;
	
	private Transform propellerTransform;
	
	private PackedSprite propellerSprite;
	
	public Transform touchSelectionSfx;
	
	public GameObject getItem;
	
	private FoxAIRunner.SpriteOffset offset;
	
	/// <summary>
	/// Set by CatchComplete and cleared whenever a catch animation starts. IsCatchAnimComplete
	/// reports it only while catching.
	/// </summary>
	private bool isCatchAnimComplete;
	
	private bool isSwipeThrowReady;
	
	private float lastDoubleTapTime;
	
	public FoxAIRunner()
	{
		moveDirection = AI.DirectionType.right;
	}
	
	/// <summary>
	/// Needs an object at the path Fox/Propeller to exist when Awake runs. A 0.9-unit downward
	/// raycast against the Physics and Bounds layers decides whether the fox starts standing or
	/// idle.
	/// </summary>
	public override void Awake()
	{
		base.Awake();
		prevMoveDirection = AI.DirectionType.none;
		bottomObjects = new List<GameObject>();
		pickableItems = new List<GameObject>();
		fingerTargets = new List<GameObject>();
		contactNormals = new List<Vector3>(contactNormalsMax + 2);
		foxHandler = GetComponent<FoxHandlerRunner>();
		propeller = GameObject.Find("Fox/Propeller");
		propellerTransform = propeller.transform;
		propellerSprite = propeller.GetComponent<PackedSprite>();
		offset = new SpriteOffset();
		
		// Shift binds tighter than the bitwise OR, so the mask is (1 << Physics) | (1 << Bounds).
		if (Physics.Raycast(thisTransform.position, Vector3.down, 0.9F, 1 << LayerMask.NameToLayer("Physics") | 1 << LayerMask.NameToLayer("Bounds")))
		{
			state = FoxAIRunner.AIState.stand;
			prevState = FoxAIRunner.AIState.stand;
			// Picks a stand or walk animation at once, so no frame is shown without one.
			Stand();
		}
		else
		{
			state = FoxAIRunner.AIState.idle;
			prevState = FoxAIRunner.AIState.idle;
		}
	}
	
	public override void Start()
	{
		// Subscribes to three Messenger channels; the handlers whose names start with an
		// underscore below take the matching messages.
		Messenger.instance.Listen("hunt", this);
		Messenger.instance.Listen("ui", this);
		Messenger.instance.Listen("physics", this);
	}
	
	public override void Update()
	{
		if (!ManagersRunner.GetApp().isPlay) return;
		
		// Runs before the state is read, so a ground change this frame already picks the branch
		// below.
		this.PlaceOnGround();
		
		var currentState = state;
		var defaultPropellerY = 0.66F;
		
		Vector3 propellerPosition = propellerTransform.localPosition;
		// The propeller's local y is reset to 0.66 each frame. The next line raises it to 1.11
		// while carrying, lowers it to 0.45 in stand or land, and otherwise keeps 0.66.
		propellerTransform.localPosition = new Vector3(propellerPosition.x, defaultPropellerY, propellerPosition.z);
		
		propellerTransform.localPosition = state != AIState.stand && state != AIState.land ? (state == AIState.cargo ? (new Vector3(propellerTransform.localPosition.x, 1.11f, propellerTransform.localPosition.z)) : (propellerTransform.localPosition)) : new Vector3(propellerTransform.localPosition.x, 0.45f, propellerTransform.localPosition.z);
		
		// Only one routine runs per frame. hurt has no branch, so in that state only the ground
		// and propeller steps run.
		if (currentState == AIState.idle)
		{ 
			this.Turn();
			this.Swing();
			this.CheckDangling();
		} 
		else if (currentState == AIState.score)
		{ 
			this.Score();
		} 
		else if (currentState == AIState.dangle)
		{ 
			this.CheckDangling();
			this.Dangle();
		} 
		else if (currentState == AIState.smash)
		{ 
			this.Smash();
		} 
		else if (currentState == AIState.push)
		{ 
			this.Push();
		} 
		else if (currentState == AIState.land)
		{ 
			this.Land();
		} 
		else if (currentState == AIState.stand)
		{ 
			// Standing uses the lower walkSensitivity, so the fox turns at walking speed.
			Turn(walkSensitivity);
			this.Stand();
		} 
		else if (currentState == AIState.cargo)
		{ 
			this.Cargo();
		} 
		else if (currentState == AIState.catching)
		{ 
			this.CatchUpdate();
		} 
		else if (currentState == AIState.throwUp)
		{ 
			this.ThrowUp();
		} 
		else if (currentState == AIState.throwDown)
		{ 
			this.ThrowDown();
		} 
		else if (currentState == AIState.throwHorizontal)
		{ 
			this.Throw();
		} 
	}
	
	private void Turn()
	{
		this.Turn(turnSensitivity);
	}
	
	/// <summary>
	/// Reacts only while the fox faces left and moves right faster than the threshold. With a
	/// threshold of 10, an x velocity of 12 starts the turn and 8 does not. SetDirection changes
	/// moveDirection to right at once, so the turn starts only once; TurnComplete flips the scale
	/// when the animation ends.
	/// </summary>
	private void Turn(float sensitivity)
	{
		if (moveDirection == AI.DirectionType.left)
		{
			if (thisRigidbody.velocity.x > sensitivity)
			{
				this.SetDirection(AI.DirectionType.right);
				this.sprite = superSprite.GetSprite(0);
				sprite.offset.z = offset.zDefault;
				sprite.SetAnimCompleteDelegate(delegate { TurnComplete(); });
				sprite.PlayAnim("turn");
			}
		}
	}
	
	/// <summary>
	/// Mirrors the x scale, plays the turn backwards with no callback, then makes CorrectDirection
	/// bring the scale sign in line with moveDirection.
	/// </summary>
	private void TurnComplete()
	{
		float localScaleX = thisTransform.localScale.x * -1;
		thisTransform.localScale = new Vector3(localScaleX, thisTransform.localScale.y, thisTransform.localScale.z);
		sprite = superSprite.GetSprite(0);
		sprite.offset.z = offset.zDefault;
		sprite.SetAnimCompleteDelegate(null);
		sprite.PlayAnimInReverse("turn");
		
		CorrectDirection(moveDirection);
	}
	
	/// <summary>
	/// Mirrors only when the x scale is negative while the direction is right, or positive while it
	/// is left. A zero scale, or any other direction, leaves the scale unchanged.
	/// </summary>
	private void CorrectDirection(AI.DirectionType d)
	{
		if ((thisTransform.localScale.x >= 0 || d != AI.DirectionType.right) && (thisTransform.localScale.x <= 0 || d != AI.DirectionType.left))
		{
			return;
		}
		
		float localScaleX = thisTransform.localScale.x * -1;
		thisTransform.localScale = new Vector3(localScaleX, thisTransform.localScale.y, thisTransform.localScale.z);
		
		Trace("Fox direction was corrected");
	}
	
	/// <summary>
	/// Vertical input within 15 degrees of up or down plays updown. While any animation other than
	/// tail runs, the tail is left alone.
	/// </summary>
	private void Swing()
	{
		sprite = superSprite.GetSprite(0);
		sprite.offset.z = offset.zDefault;
		
		if (Vector3.Angle(foxHandler.GetDir(), Vector3.up) <= 15)
		{
			sprite.DoAnim("updown");
		}
		else if (Vector3.Angle(foxHandler.GetDir(), Vector3.down) <= 15)
		{
			sprite.DoAnim("updown");
		}
		
		if (sprite.IsAnimating() && sprite.GetCurAnim().name != "tail")
		{
			return;
		}
		
		UVAnimation anim = sprite.GetAnim("tail");
		
		if (anim != null)
		{
			// The tail frame follows horizontal speed. With speedMax 20, sensitivity 1 and 11
			// frames, a speed of 10 gives floor(10 / 20 * 10) = frame 5. A speed of 30 gives 15,
			// which is clamped to 10. With sensitivity 0.5 the factor doubles, so a speed of 10
			// reaches frame 10.
			float speedFactor = 1 / foxHandler.speedMax;
			if (sensitivity < 1)
			{
				speedFactor /= sensitivity;
			}
			
			float frame = Mathf.FloorToInt(Mathf.Abs(thisRigidbody.velocity.x * speedFactor * (anim.GetFrameCount() - 1)));
			frame = Mathf.Clamp(frame, 0, anim.GetFrameCount() - 1);
			
			PoseAnim(sprite, "tail", (int)(frame));
		}
	}
	
	/// <summary>
	/// Plays catch on sprite 0 with the deeper zCatch offset. CatchComplete runs when it ends.
	/// CatchUpdate calls this on every frame spent in catching.
	/// </summary>
	private void CatchAnimate()
	{
		sprite = superSprite.GetSprite(0);
		sprite.offset.z = offset.zCatch;
		sprite.SetAnimCompleteDelegate(delegate { CatchComplete(); });
		sprite.DoAnim("catch");
	}
	
	private void CatchBegin()
	{
		isCatchAnimComplete = false;
		
		if (state != AIState.catching)
		{
			SetState(AIState.catching);
		}
	}
	
	private void CatchUpdate()
	{
		isCatchAnimComplete = false;
		CatchAnimate();
	}
	
	/// <summary>
	/// Acts only if the fox is still catching. It takes the nearest unobstructed item, measured
	/// from the collider's centre, with Prey ranked above Item. If TryToTake refuses it, the state
	/// stays catching.
	/// </summary>
	private void CatchComplete()
	{
		isCatchAnimComplete = true;
		sprite = superSprite.GetSprite(0);
		
		if (state == AIState.catching)
		{
			if (GetPickableItems().Count > 0)
			{
				selectedTarget = GetTargetItem(pickableItems, thisCollider.bounds.center, true);
				TryToTake(selectedTarget);
			}
			
			sprite.SetAnimCompleteDelegate(null);
		}
	}
	
	/// <summary>
	/// Refuses null items, Immortal-tagged items, items behind an obstacle, items not in
	/// pickableItems and items without a PickableItem component. On success it turns off the
	/// handler's double-tap speed coefficient, stores the item in getItem, enters cargo, plays a
	/// sound chosen by the tag and sends MessageOnCatchPrey.
	/// </summary>
	private bool TryToTake(GameObject item)
	{
		if (item == null)
		{
			return false;
		}
		
		if (item.tag == "Immortal")
		{
			return false;
		}
		
		if (!IsObstacleOnSight(item) && pickableItems.Contains(item))
		{
			if (item.GetComponent<PickableItem>())
			{
				foxHandler.SetUseMtpDoubleTapSpeedCoof(false);
				catchAttemptsCounter = 0;
				this.getItem = item;
				sprite.SetAnimCompleteDelegate(null);
				SetState(AIState.cargo);
				
				if (sounds.catchPrey && item.tag == "Prey")
				{
					ManagersRunner.GetSound().DoAudio(SoundType.Sfx, sounds.catchPrey, thisTransform);
				}
				else if (sounds.pickItem && item.tag == "Item")
				{
					ManagersRunner.GetSound().DoAudio(SoundType.Sfx, sounds.pickItem, thisTransform);
				}
				
				new MessageOnCatchPrey(item, thisGameObject);
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Holds the carry pose on sprite 2 with zCargo. If the sprite has no cargo animation, nothing
	/// is played.
	/// </summary>
	private void Cargo()
	{
		sprite = superSprite.GetSprite(2);
		sprite.offset.y = offset.yDefault;
		sprite.offset.z = offset.zCargo;
		var anim = sprite.GetAnim("cargo");
		if (anim != null)
		{
			sprite.DoAnim(anim);
		}
	}
	
	/// <summary>
	/// Does not restart hang while it is already playing.
	/// </summary>
	private void Dangle()
	{
		sprite = superSprite.GetSprite(0);
		sprite.offset.z = offset.zDefault;
		
		if (sprite.IsAnimating() && sprite.GetCurAnim().name == "hang")
		{
			return;
		}
		
		sprite.DoAnim("hang");
	}
	
	/// <summary>
	/// Does nothing outside idle and dangle. The speed is compared squared, so no square root is
	/// needed.
	/// </summary>
	private void CheckDangling()
	{
		if (state != AIState.idle && state != AIState.dangle)
		{
			return;
		}
		
		// With sensitivity 1, a speed of 4 or more resets the timer, stops hang and returns to
		// idle. Slower movement adds to the timer, and after waitBeforeDangle (2 s) the state
		// becomes dangle.
		if (thisRigidbody.velocity.sqrMagnitude >= Mathf.Pow(4 * sensitivity, 2))
		{
			dangleTimer = 0;
			sprite = superSprite.GetSprite(0);
			
			if (sprite.IsAnimating() && sprite.GetCurAnim().name == "hang")
			{
				sprite.StopAnim();
			}
			
			if (state != AIState.idle)
			{
				SetState(AIState.idle);
			}
		}
		else
		{
			dangleTimer += Time.deltaTime;
			
			if (state != AIState.dangle && dangleTimer > waitBeforeDangle)
			{
				SetState(AIState.dangle);
			}
		}
	}
	
	/// <summary>
	/// success plays on sprite 2. ScoreComplete returns to idle only if the state is still score,
	/// so a change made during the animation is not undone. The smash and throw callbacks follow
	/// the same pattern.
	/// </summary>
	private void Score()
	{
		sprite = superSprite.GetSprite(2);
		sprite.offset.y = offset.yDefault;
		sprite.SetAnimCompleteDelegate(delegate { ScoreComplete(); });
		sprite.DoAnim("success");
	}
	
	private void ScoreComplete()
	{
		sprite = superSprite.GetSprite(2);
		sprite.SetAnimCompleteDelegate(null);
		
		if (state == AIState.score)
		{
			SetState(AIState.idle);
		}
	}
	
	private void Smash()
	{
		sprite = superSprite.GetSprite(1);
		sprite.offset.y = offset.yDefault;
		sprite.SetAnimCompleteDelegate(delegate { SmashComplete(); });
		sprite.DoAnim("smash");
	}
	
	private void SmashComplete()
	{
		sprite = superSprite.GetSprite(1);
		sprite.SetAnimCompleteDelegate(null);
		
		if (state == AIState.smash)
		{
			SetState(AIState.idle);
		}
	}
	
	/// <summary>
	/// Plays push while horizontal input is above pushSensitivity and otherwise holds frame 0. If
	/// the summed contact normal points left by at least pushSensitivity, the direction becomes
	/// right. The scale is then corrected.
	/// </summary>
	private void Push()
	{
		sprite = superSprite.GetSprite(1);
		sprite.offset.y = offset.yDefault;
		
		if (Mathf.Abs(foxHandler.GetDir().x) > pushSensitivity)
		{
			sprite.DoAnim("push");
		}
		else
		{
			PoseAnim(sprite, "push", 0);
		}
		
		if (contactNormalSum.x <= -pushSensitivity)
		{
			SetDirection(AI.DirectionType.right);
		}
		
		CorrectDirection(moveDirection);
	}
	
	/// <summary>
	/// land plays on sprite 1 at yStand. LandComplete corrects the facing and moves to stand.
	/// </summary>
	private void Land()
	{
		sprite = superSprite.GetSprite(1);
		sprite.offset.y = offset.yStand;
		sprite.SetAnimCompleteDelegate(delegate { LandComplete(); });
		sprite.DoAnim("land");
	}
	
	private void LandComplete()
	{
		CorrectDirection(moveDirection);
		sprite = superSprite.GetSprite(1);
		sprite.SetAnimCompleteDelegate(null);
		SetState(AIState.stand);
	}
	
	/// <summary>
	/// Leaves the sprites alone while a turn is playing on sprite 0.
	/// </summary>
	private void Stand()
	{
		sprite = superSprite.GetSprite(0);
		
		if (sprite.IsAnimating() && sprite.GetCurAnim().name == "turn")
		{
			return;
		}
		
		if (Mathf.Abs(thisRigidbody.velocity.x) < walkSensitivity)
		{
			// Идем медленно
			sprite = superSprite.GetSprite(1);
			sprite.offset.y = offset.yStand;
			sprite.DoAnim("stand");
		}
		else
		{
			// A speed exactly equal to walkSensitivity matches neither branch, so the current
			// animation continues.
			if (Mathf.Abs(thisRigidbody.velocity.x) > walkSensitivity)
			{
				// Идем быстро
				sprite = superSprite.GetSprite(2);
				sprite.offset.y = offset.yStand;
				sprite.DoAnim("walk");
				
				var minFramerate = 12;
				var maxFramerate = 20;
				var speedRange = 15;
				
				// The walk framerate rises 8 fps over 15 units of speed. A speed of 7.5 gives 12 +
				// 4 = 16 fps; 30 gives 28, which is clamped to 20.
				var framerate = (int)(minFramerate + Mathf.Abs(thisRigidbody.velocity.x) / speedRange * (maxFramerate - minFramerate));
				framerate = Mathf.Clamp(framerate, minFramerate, maxFramerate);
				framerate = Mathf.RoundToInt(framerate);
				
				sprite.SetFramerate(framerate);
			}
		}
	}
	
	private void Throw()
	{
		sprite = superSprite.GetSprite(2);
		sprite.offset.y = offset.yDefault;
		sprite.SetAnimCompleteDelegate(delegate { ThrowComplete(); });
		sprite.DoAnim("throw");
	}
	
	private void ThrowComplete()
	{
		sprite = superSprite.GetSprite(2);
		sprite.SetAnimCompleteDelegate(null);
		
		if (state == AIState.throwHorizontal)
		{
			SetState(AIState.idle);
		}
		
		CorrectDirection(moveDirection);
	}
	
	/// <summary>
	/// zThrow is used only for this animation, and ThrowUpComplete puts zDefault back.
	/// </summary>
	private void ThrowUp()
	{
		sprite = superSprite.GetSprite(2);
		sprite.offset.y = offset.yDefault;
		sprite.offset.z = offset.zThrow;
		sprite.SetAnimCompleteDelegate(delegate { ThrowUpComplete(); });
		sprite.DoAnim("throw_up");
	}
	
	private void ThrowUpComplete()
	{
		sprite = superSprite.GetSprite(2);
		sprite.offset.z = offset.zDefault;
		sprite.SetAnimCompleteDelegate(null);
		
		if (state == AIState.throwUp)
		{
			SetState(AIState.idle);
		}
	}
	
	private void ThrowDown()
	{
		sprite = superSprite.GetSprite(2);
		sprite.offset.y = offset.yDefault;
		sprite.SetAnimCompleteDelegate(delegate { ThrowDownComplete(); });
		sprite.DoAnim("throw_down");
	}
	
	private void ThrowDownComplete()
	{
		sprite = superSprite.GetSprite(2);
		sprite.SetAnimCompleteDelegate(null);
		
		if (state == AIState.throwDown)
		{
			SetState(AIState.idle);
		}
	}
	
	/// <summary>
	/// The overloads end here. A non-empty debugId logs the change. Setting a state plays no
	/// animation itself; the next Update branch does that.
	/// </summary>
	protected virtual void SetState()
	{
		this.SetState(AIState.idle);
	}
	
	protected virtual void SetState(FoxAIRunner.AIState s)
	{
		SetState(s, string.Empty);
	}
	
	protected virtual void SetState(FoxAIRunner.AIState s, string debugId)
	{
		if (debugId.Length > 0)
		{
			D.Log(string.Concat(new object[] {"SetState ", state, " --> ", s, ", debugId =", debugId}));
		}
		
		prevState = state;
		state = s;
	}
	
	public virtual FoxAIRunner.AIState GetState()
	{
		return state;
	}
	
	private void SetDirection(AI.DirectionType d)
	{
		prevMoveDirection = moveDirection;
		moveDirection = d;
	}
	
	/// <summary>
	/// Drops at most the oldest normal per frame while the list is above contactNormalsMax, then
	/// sums what is left. A zero sum clears both flags. For example, (0,1,0) plus (1,0,0) gives
	/// (1,1,0), which is 45 degrees from up, so landed is true and smashed is false.
	/// </summary>
	private void PlaceOnGround()
	{
		if (contactNormals.Count > contactNormalsMax) contactNormals.RemoveAt(0);
		
		float sumX = 0.0F;
		float sumY = 0.0F;
		float sumZ = 0.0F;
		
		foreach (Vector3 normal in contactNormals)
		{
			sumX += normal.x;
			sumY += normal.y;
			sumZ += normal.z;
		}
		
		var sum = new Vector3(sumX, sumY, sumZ);
		
		if (sum != contactNormalSum)
		{
			contactNormalSum = sum;
		}
		
		if (contactNormalSum != Vector3.zero)
		{
			smashed = IsSmashed(contactNormalSum);
			landed = IsLanded(contactNormalSum);
		}
		else
		{
			smashed = false;
			landed = false;
		}
		
		// Iterates backwards so that removals do not skip entries. Destroyed and inactive objects
		// no longer count as ground.
		for (var i = bottomObjects.Count - 1; i >= 0; --i)
		{
			if (bottomObjects[i] == null || !bottomObjects[i].activeInHierarchy)
			{
				bottomObjects.Remove(bottomObjects[i]);
			}
		}
		
		if (bottomObjects.Count == 0)
		{
			if (state == AIState.stand || state == AIState.land || state == AIState.push)
			{
				SetState(AIState.idle);
			}
		}
		
		// Sideways input (45 to 135 degrees from up) keeps push. Downward input (135 degrees or
		// more) keeps stand. Either case skips the changes below.
		if (state == FoxAIRunner.AIState.push)
		{
			float angle = Vector3.Angle(foxHandler.GetDir(), Vector3.up);
			if (angle >= 45 && angle < 135)
			{
				return;
			}
		}
		
		if (state == FoxAIRunner.AIState.stand)
		{
			float angle = Vector3.Angle(foxHandler.GetDir(), Vector3.up);
			if (angle >= 135)
			{
				return;
			}
		}
		
		if (bottomObjects.Count <= 0)
		{
			return;
		}
		// On ground, a wall-like sum enters push and a floor-like sum enters stand. Neither change
		// happens while catching or carrying.
		if (smashed && state != AIState.push && state != AIState.smash && state != AIState.catching && state != AIState.cargo)
		{
			SetState(AIState.push);
		}
		else if (landed && state != FoxAIRunner.AIState.land && state != FoxAIRunner.AIState.stand && state != FoxAIRunner.AIState.catching && state != FoxAIRunner.AIState.cargo)
		{
			SetState(AIState.stand);
		}
	}
	
	/// <summary>
	/// Acts only while carrying; otherwise it just returns to idle. A drop direction with any x
	/// overrides the up or down throw with throwHorizontal. The direction is set to right and the x
	/// scale to -1, and ThrowComplete later corrects the scale.
	/// </summary>
	private void DropItem(Vector3 dropDirection)
	{
		if (state == AIState.cargo)
		{
			if (dropDirection.y > 0)
			{
				dropDirection.y = dropDirection.y / 1.5F;
				SetState(AIState.throwUp);
			}
			else if (dropDirection.y <= 0)
			{
				SetState(AIState.throwDown);
			}
			
			SetDirection(AI.DirectionType.right);
			thisTransform.localScale = new Vector3(-1,
			                                       thisTransform.localScale.y,
			                                       thisTransform.localScale.z);
			if (dropDirection.x != 0) SetState(AIState.throwHorizontal);
			
			// The fox recoils opposite the throw. For example, (0,0.9,0) halved to (0,0.6,0) gives
			// a recoil of (0,-18,0) and, with shotForce 20, a message force of (0,12,0). A zero
			// direction recoils straight up with 30.
			var recoil = -dropDirection * 30;
			if (dropDirection == Vector3.zero)
			{
				recoil = Vector3.up * 30;
			}
			
			thisRigidbody.AddForce(recoil, ForceMode.Impulse);
			new MessageOnDropPrey(getItem, thisGameObject, dropDirection * shotForce);
			getItem = null;
		}
		else
		{
			SetState(AIState.idle);
		}
	}
	
	public override void OnCollisionEnter(Collision collision)
	{
		// Cleared by the first collision whose relative speed is above about 3.16 (squared above
		// 10).
		if (isPedantAchi)
		{
			if (collision.relativeVelocity.sqrMagnitude > 10)
			{
				isPedantAchi = false;
			}
		}
		
		GameObject obj = collision.gameObject;
		if (obj.layer == LayerMask.NameToLayer("Physics"))
		{
			// Only the first contact's normal classifies an entering Physics-layer collision.
			Vector3 normal = collision.contacts[0].normal;
			
			smashed = IsSmashed(normal);
			landed = IsLanded(normal);
			
			// A squared relative speed above 100 (speed above 10) counts as a hard hit. It plays a
			// random hit sound unless the fox is hurt, and enters smash on a wall-like normal.
			if (collision.relativeVelocity.sqrMagnitude > 100)
			{
				if (!isHurt && sounds.hitItem.Length > 0)
				{
					ManagersRunner.GetSound().DoAudio(SoundType.Sfx, sounds.hitItem[UnityEngine.Random.Range(0, sounds.hitItem.Length)], thisTransform);
				}
				
				if (smashed && state != FoxAIRunner.AIState.smash && state != FoxAIRunner.AIState.catching && state != FoxAIRunner.AIState.cargo)
				{
					SetState(AIState.smash);
				}
			}
			
			if (landed || smashed)
			{
				// The object is added at most once, so a single OnCollisionExit removes it.
				if (!bottomObjects.Contains(obj))
				{
					bottomObjects.Add(obj);
				}
			}
			
			if (landed && state != FoxAIRunner.AIState.land && state != FoxAIRunner.AIState.stand && state != FoxAIRunner.AIState.catching && state != FoxAIRunner.AIState.cargo)
			{
				SetState(AIState.land);
			}
		}
    }
	
	/// <summary>
	/// Normals are rounded to two decimals so that near-equal contacts match exactly in Contains.
	/// Normals 135 degrees or more from up (ceilings) and duplicates are skipped. The count is
	/// checked only before the loop, so one call can add several normals and go past
	/// contactNormalsMax.
	/// </summary>
	public override void OnCollisionStay(Collision collision)
	{
		if (contactNormals.Count > contactNormalsMax) return;
		
		if (collision.gameObject.layer != LayerMask.NameToLayer("Physics")) return;
		
		if (collision.gameObject.layer == LayerMask.NameToLayer("Physics"))
		{
			foreach (ContactPoint contactPoint in collision.contacts)
			{
				Vector3 normal = new Vector3();
				normal.x = (float)System.Math.Round(contactPoint.normal.x, 2);
				normal.y = (float)System.Math.Round(contactPoint.normal.y, 2);
				normal.z = (float)System.Math.Round(contactPoint.normal.z, 2);
				
				if (Vector3.Angle(normal, Vector3.up) >= 135 || contactNormals.Contains(normal)) continue;
				
				contactNormals.Add(normal);
			}
		}
    }
	
	/// <summary>
	/// Removes the object whatever its layer. With no ground left, the normals are cleared and the
	/// fox goes idle, except in smash, catching or cargo.
	/// </summary>
	public override void OnCollisionExit(Collision collision)
	{
		GameObject obj = collision.gameObject;
		bottomObjects.Remove(obj);
		if (bottomObjects.Count == 0 && state != FoxAIRunner.AIState.smash && state != FoxAIRunner.AIState.catching && state != FoxAIRunner.AIState.cargo)
		{
			contactNormals.Clear();
			SetState(AIState.idle);
		}
	}
	
	/// <summary>
	/// Pressing the pickup button starts a catch unless the fox is already carrying.
	/// </summary>
	public virtual void _OnPickupBtnClick(MessageOnPickupBtnClick msg)
	{
		if (state != AIState.cargo)
		{
			CatchBegin();
		}
		
		catchBtn = true;
	}
	
	public virtual void _OnPickupBtnRelease(MessageOnPickupBtnRelease msg)
	{
		// Releasing it throws the carried item in msg.direction, or returns to idle when nothing
		// is carried.
		DropItem(msg.direction);
		catchBtn = false;
		rushReady = true;
	}
	
	/// <summary>
	/// Scores only when the fox is carrying or catching and still holds an item in getItem.
	/// </summary>
	public virtual void _OnScorePrey(MessageOnScorePrey msg)
	{
		if (state == AIState.cargo || state == AIState.catching)
		{
			if (getItem != null)
			{
				SetState(AIState.score);
				getItem = null;
				ManagersRunner.GetSound().PlayAudio(SoundType.Sfx, sounds.success, thisTransform);
			}
		}
	}
	
	public virtual void _OnCheckpointEnter(MessageOnCheckpointEnter msg)
	{
		pickableItems.Remove(msg.prey);
		Trace("_OnCheckpointEnter: Потенциальных жертв " + pickableItems.Count);
	}
	
	/// <summary>
	/// Removes velocity along the prick normal. With normal (0,1,0) and speed 5, the y velocity
	/// drops by 5. A carried item is released with the FleeToCheckpoint reason. isHurt is true only
	/// while the hurt sound call runs.
	/// </summary>
	public virtual void _OnPrick(MessageOnPrick msg)
	{
		thisRigidbody.velocity = thisRigidbody.velocity - msg.normal * msg.speed;
		
		if (state == AIState.cargo)
		{
			new MessageOnDropPrey(getItem, thisGameObject, DropReason.FleeToCheckpoint);
			getItem = null;
		}
		
		isHurt = true;
		ManagersRunner.GetSound().DoAudio(SoundType.Sfx, sounds.hurt, thisTransform);
		isHurt = false;
		SetState(AIState.idle);
	}
	
	/// <summary>
	/// Lists Prey, Immortal and Item objects without duplicates. Any non-empty list starts a catch
	/// unless the fox is carrying, including when only Immortal items are listed, which TryToTake
	/// then refuses.
	/// </summary>
	public virtual void _OnPickableZoneEnter(MessageOnPickableZoneEnter msg)
	{
		GameObject prey = msg.prey;
		if (prey.tag == "Prey" || prey.tag == "Immortal" || prey.tag == "Item")
		{
			if (!pickableItems.Contains(prey))
			{
				pickableItems.Add(prey);
				Trace(string.Format("[FoxAI] OnTriggerEnter: Potential preys count: {0}", pickableItems.Count));
			}
		}
		
		if (pickableItems.Count > 0 && state != AIState.cargo)
		{
			CatchBegin();
		}
	}
	
	public virtual void _OnPickableZoneExit(MessageOnPickableZoneExit msg)
	{
		GameObject prey = msg.prey;
		if (prey.tag == "Prey" || prey.tag == "Immortal" || prey.tag == "Item")
		{
			pickableItems.Remove(prey);
			Trace("[FoxAI] OnTriggerExit: Potential preys count: " + pickableItems.Count);
		}
		
		// An empty list returns to idle unless the fox is carrying, which also cancels an ongoing
		// catch.
		if (pickableItems.Count == 0 && state != AIState.cargo)
		{
			SetState(AIState.idle);
		}
	}
	
	/// <summary>
	/// Replaces the field with the list Helpers.Clean returns, so CatchComplete then searches that
	/// list.
	/// </summary>
	public virtual List<GameObject> GetPickableItems()
	{
		pickableItems = Helpers.Clean(pickableItems);
		return pickableItems;
	}
	
	/// <summary>
	/// Prey beats Item whatever the distance; among the rest the smaller squared distance wins. For
	/// example, an Item at 1 followed by a Prey at 9 picks the Prey, and a later Item at 0.5 is
	/// skipped. Immortal items compete only by distance.
	/// </summary>
	private GameObject GetTargetItem(List<GameObject> list, Vector3 point, bool obstacleCheck)
	{
		var closestDistance = Mathf.Infinity;
		float distance;
		GameObject candidate = null;
		
		foreach (GameObject item in list)
		{
			if (item == null || item.Equals(null))
			{
				continue;
			}
			
			if (obstacleCheck && IsObstacleOnSight(item))
			{
				continue;
			}
			
			distance = (point - item.collider.bounds.center).sqrMagnitude;
			
			if (candidate && candidate.tag == "Item" && item.tag == "Prey")
			{
				closestDistance = distance;
				candidate = item;
				continue;
			}
			
			if (candidate && candidate.tag == "Prey" && item.tag == "Item")
			{
				continue;
			}
			
			if (distance < closestDistance)
			{
				closestDistance = distance;
				candidate = item;
				continue;
			}
		}
		
		return candidate;
	}
	
	public virtual bool IsStand()
	{
		return state == AIState.stand;
	}
	
	public virtual bool IsCatchAnimComplete()
	{
		return isCatchAnimComplete && state == AIState.catching;
	}
	
	/// <summary>
	/// Wall-like contact means strictly between 45 and 135 degrees from up; landed means 45 degrees
	/// or less. Normals of 135 degrees or more count as neither.
	/// </summary>
	public virtual bool IsSmashed(Vector3 normal)
	{
		return Vector3.Angle(normal, Vector3.up) > 45 && Vector3.Angle(normal, Vector3.up) < 135;
	}
	
	/// <summary>
	/// Ignores the contact angle and reports only whether any ground object is still touched.
	/// </summary>
	public virtual bool IsSmashed()
	{
		return bottomObjects.Count > 0;
	}
	
	public virtual bool IsLanded(Vector3 normal)
	{
		return Vector3.Angle(normal, Vector3.up) <= 45;
	}
	
	public virtual bool IsCargo()
	{
		return state == AIState.cargo;
	}
}
