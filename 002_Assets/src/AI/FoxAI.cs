/*
 * Drives the fox character's state machine, which picks which sprite animation to play and when to
 * catch, carry, throw or drop an item, from physics contacts, gestures and messenger messages.
 * Each Update first runs PlaceOnGround, which turns the contact normals and the touched objects
 * gathered by the collision callbacks into landed, smashed and airborne transitions. It then calls
 * one per-state method that plays an animation. Most of those methods register a completion
 * delegate that returns the fox to idle, or to stand. The input handlers and the
 * underscore-prefixed message methods change the shared fields state, selectedTarget,
 * pickableItems and getItem, and Update reacts to them on the next frame. Awake must run before
 * Update, because it creates the lists and picks the initial stand or idle state with a short
 * downward raycast.
 */
using System;
using PathologicalGames;
using UnityEngine;
using System.Collections.Generic;

#pragma warning disable 168
#pragma warning disable 219
[System.Serializable]
[AddComponentMenu("Black Fox/Game/AI/Fox AI")]
public class FoxAI : AI
{
	/// <summary>
	/// Update reads this value to choose the per-frame method. SetState copies the old value into
	/// prevState.
	/// </summary>
	[System.Serializable]
	public enum AIState
	{
		idle = 0,
		score = 2,
		cargo = 3,
		dangle = 4,
		catching = 5,
		smash = 6,
		land = 7,
		stand = 8,
		hurt = 9,
		push = 10,
		throwUp = 11,
		throwDown = 12,
		throwHorizontal = 13
	}

	[System.Serializable]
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
	/// Holds the offsets that are written into the active sprite before each animation. yDefault
	/// stays 0, and zCargo and zThrow start equal to zDefault.
	/// </summary>
	[System.Serializable]
	public class SpriteOffset
	{
		public float yDefault;

		public float yStand;

		public float zDefault;

		public float zCatch;

		public float zCargo;

		public float zThrow;

		public SpriteOffset()
		{
			this.yStand = -0.27f;
			this.zDefault = -0.2f;
			this.zCatch = -0.5f;
			this.zCargo = this.zDefault;
			this.zThrow = this.zDefault;
		}
	}

	/// <summary>
	/// While airborne, the horizontal speed against the facing direction must exceed this value,
	/// after scaling by the control sensitivity, before Turn starts the turn animation.
	/// </summary>
	public float turnSensitivity;

	/// <summary>
	/// Turn threshold while standing, and the |velocity.x| threshold Stand uses to choose between
	/// the stand and walk animations.
	/// </summary>
	public float walkSensitivity;

	/// <summary>
	/// Push uses this as the minimum |input x| for the push animation and as the limit on the
	/// summed contact normal x that decides facing.
	/// </summary>
	public float pushSensitivity;

	/// <summary>
	/// Seconds of slow movement in idle before CheckDangling switches to dangle.
	/// </summary>
	public float waitBeforeDangle;

	public float catchImpulseForce;

	/// <summary>
	/// Added to downward velocity each frame during a rush, scaled by deltaTime*100, while
	/// rushSpeedMax caps the total speed.
	/// </summary>
	public float rushSpeed;

	public float rushSpeedMax;

	/// <summary>
	/// Multiplies the drop direction sent with MessageOnDropPrey.
	/// </summary>
	public float shotForce;

	public FoxAI.Sounds sounds;

	public Transform touchSelectionSfx;

	public GameObject getItem;

	[HideInInspector]
	public bool catchBtn;

	[HideInInspector]
	public bool rushReady;

	[HideInInspector]
	public bool isPedantAchi;

	[HideInInspector]
	public bool isHurt;

	private FoxAI.AIState state;

	private FoxAI.AIState prevState;

	/// <summary>
	/// Objects currently inside the pickable zone, kept by the zone enter/exit and checkpoint
	/// messages. Destroyed entries stay until GetPickableItems cleans the list.
	/// </summary>
	private List<GameObject> pickableItems;

	/// <summary>
	/// Prey and Item colliders near the last tap. The list is cleared by ResetTargets and refilled
	/// on each tap.
	/// </summary>
	private List<GameObject> fingerTargets;

	private GameObject selectedTarget;

	/// <summary>
	/// Physics-layer objects touched with a landing or smash normal. An empty list means the fox is
	/// treated as airborne.
	/// </summary>
	private List<GameObject> bottomObjects;

	/// <summary>
	/// Rounded, de-duplicated contact normals from OnCollisionStay. PlaceOnGround drops the oldest
	/// one per frame while the count is above contactNormalsMax, and sums the rest.
	/// </summary>
	private List<Vector3> contactNormals;

	private Vector3 contactNormalSum;

	private int contactNormalsMax;

	private bool smashed;

	private bool landed;

	private float dangleTimer;

	/// <summary>
	/// Counts consecutive failed TryToTake calls. On the second failure it resets to 0.
	/// </summary>
	private int catchAttemptsCounter;

	private Control control;

	private FoxHandler foxHandler;

	private GameObject propeller;

	private Transform propellerTransform;

	private PackedSprite propellerSprite;

	private FoxAI.SpriteOffset offset;

	private bool isCatchAnimComplete;

	/// <summary>
	/// Set when a drag starts inside the zone around the carrying fox. OnSwipe throws only while it
	/// is set.
	/// </summary>
	private bool isSwipeThrowReady;

	/// <summary>
	/// Real-time stamp of the last double tap, used by OnTap to skip a tap that follows within 0.1
	/// s.
	/// </summary>
	private float lastDoubleTapTime;

	/// <summary>
	/// Default values. Public serialized fields can be overridden on the component.
	/// </summary>
	public FoxAI()
	{
		this.moveDirection = DirectionType.right;
		this.turnSensitivity = 10f;
		this.walkSensitivity = 1f;
		this.pushSensitivity = 0.1f;
		this.waitBeforeDangle = 2f;
		this.catchImpulseForce = 10f;
		this.rushSpeed = 1f;
		this.rushSpeedMax = 25f;
		this.shotForce = 20f;
		this.rushReady = true;
		this.isPedantAchi = true;
		this.contactNormalsMax = 3;
	}

	public override void Awake()
	{
		base.Awake();
		this.prevMoveDirection = AI.DirectionType.none;
		this.bottomObjects = new List<GameObject>();
		this.pickableItems = new List<GameObject>();
		this.fingerTargets = new List<GameObject>();
		// The list can grow past this capacity, because OnCollisionStay adds every new normal of a
		// collision once the size check passes.
		this.contactNormals = new List<Vector3>(this.contactNormalsMax + 2);
		this.foxHandler = this.GetComponent<FoxHandler>();
		// Requires an object at the hierarchy path Fox/Propeller that carries a PackedSprite.
		this.propeller = GameObject.Find("Fox/Propeller");
		this.propellerTransform = this.propeller.transform;
		this.propellerSprite = this.propeller.GetComponent<PackedSprite>();
		this.offset = new FoxAI.SpriteOffset();

        // Casts a 0.9-unit ray down against the Physics and Bounds layers to choose the starting
        // state. Calling Stand shows the stand or walk pose at once.
        if (Physics.Raycast(this.thisTransform.position, Vector3.down, 0.9f, (1 << LayerMask.NameToLayer("Physics")) | (1 << LayerMask.NameToLayer("Bounds"))))
        {
            this.state = FoxAI.AIState.stand;
            this.prevState = FoxAI.AIState.stand;
            Stand();
        }
        else
        {
            this.state = FoxAI.AIState.idle;
            this.prevState = FoxAI.AIState.idle;
        }
    }

	public override void Start()
	{
		Messenger.instance.Listen("hunt", this);
		Messenger.instance.Listen("ui", this);
		Messenger.instance.Listen("physics", this);
		// Cached here and refreshed by _ChangeOption.
		this.control = Managers.GetApp().GetControl();
	}

	public override void Update()
	{
		// All per-frame logic pauses while the app is not in play.
		if (!Managers.GetApp().isPlay)
		{
			return;
		}
		// Runs before the state switch, so a transition it makes, such as going to idle when
		// bottomObjects empties, is animated in the same frame.
		PlaceOnGround();
		// Resets the propeller height to 0.66 every frame, then overrides it with 0.45 in stand or
		// land and with 1.11 in cargo.
		this.propellerTransform.localPosition = new Vector3(this.propellerTransform.localPosition.x, 0.66f, this.propellerTransform.localPosition.z);
		if (this.state == AIState.stand || this.state == AIState.land)
		{
			this.propellerTransform.localPosition = new Vector3(this.propellerTransform.localPosition.x, 0.45f, this.propellerTransform.localPosition.z);
		}
		else
		{
			if (this.state == AIState.cargo)
			{
				this.propellerTransform.localPosition = new Vector3(this.propellerTransform.localPosition.x, 1.11f, this.propellerTransform.localPosition.z);
			}
		}
		// The hurt state has no case, so nothing is animated while in it.
		switch (this.state)
		{
		case AIState.idle:
			Turn();
			Swing();
			CheckDangling();
			break;
		case AIState.score:
			Score();
			break;
		case AIState.dangle:
			CheckDangling();
			Dangle();
			break;
		case AIState.smash:
			Smash();
			break;
		case AIState.push:
			Push();
			break;
		case AIState.land:
			Land();
			break;
		case AIState.stand:
			Turn(this.walkSensitivity);
			Stand();
			break;
		case AIState.cargo:
			Cargo();
			break;
		case AIState.catching:
			CatchUpdate();
			break;
		case AIState.throwUp:
			ThrowUp();
			break;
		case AIState.throwDown:
			ThrowDown();
			break;
		case AIState.throwHorizontal:
			Throw();
			break;
		}
	}

	private void Turn()
	{
		Turn(this.turnSensitivity);
	}

	/// <summary>
	/// Example: turnSensitivity 10 with control sensitivity 0.5 gives a threshold of 5, so a fox
	/// facing left turns right once velocity.x exceeds 5. The direction changes at once, while the
	/// transform is mirrored only in TurnComplete. That is why the condition does not fire again on
	/// later frames.
	/// </summary>
	private void Turn(float sensitivity)
	{
		sensitivity *= Managers.GetApp().GetCurrentControlSensitivity();
		if (this.moveDirection == AI.DirectionType.left)
		{
			if (this.thisRigidbody.velocity.x > sensitivity)
			{
				SetDirection(AI.DirectionType.right);
				this.sprite = this.superSprite.GetSprite(0);
				this.sprite.offset.z = this.offset.zDefault;
				this.sprite.SetAnimCompleteDelegate(delegate
				{
					TurnComplete();
				});
				this.sprite.PlayAnim("turn");
			}
		}
		else
		{
			if (this.moveDirection == AI.DirectionType.right && this.thisRigidbody.velocity.x < -sensitivity)
			{
				SetDirection(AI.DirectionType.left);
				this.sprite = this.superSprite.GetSprite(0);
				this.sprite.offset.z = this.offset.zDefault;
				this.sprite.SetAnimCompleteDelegate(delegate
				{
					TurnComplete();
				});
				this.sprite.PlayAnim("turn");
			}
		}
	}

	/// <summary>
	/// Flips scale x, plays the turn animation in reverse to unwind it, and clears the delegate so
	/// the flip happens once. CorrectDirection then undoes the flip if the direction changed again
	/// during the animation.
	/// </summary>
	private void TurnComplete()
	{
		float localScaleX = this.thisTransform.localScale.x * -1f;
		Vector3 scale = this.thisTransform.localScale;
		this.thisTransform.localScale = new Vector3(localScaleX, scale.y, scale.z);
		this.sprite = this.superSprite.GetSprite(0);
		this.sprite.offset.z = this.offset.zDefault;
		this.sprite.SetAnimCompleteDelegate(null);
		this.sprite.PlayAnimInReverse("turn");
		CorrectDirection(this.moveDirection);
	}

	/// <summary>
	/// Uses negative scale x for facing right and positive for facing left, the same convention
	/// DropItem applies. A scale x of exactly 0 is never flipped.
	/// </summary>
	private void CorrectDirection(AI.DirectionType d)
	{
		if ((this.thisTransform.localScale.x < 0f && d == AI.DirectionType.right) || (this.thisTransform.localScale.x > 0f && d == AI.DirectionType.left))
		{
			float localScaleX = this.thisTransform.localScale.x * -1f;
			Vector3 scale = this.thisTransform.localScale;
			this.thisTransform.localScale = new Vector3(localScaleX, scale.y, scale.z);
			Trace("Fox direction was corrected");
		}
	}

	/// <summary>
	/// When the input direction is within 15 degrees of straight up or straight down, the updown
	/// animation plays. Otherwise the tail animation is held on a frame chosen by horizontal speed.
	/// </summary>
	private void Swing()
	{
		this.sprite = this.superSprite.GetSprite(0);
		this.sprite.offset.z = this.offset.zDefault;
		if (Vector3.Angle(this.foxHandler.GetDir(), Vector3.up) <= 15f)
		{
			this.sprite.DoAnim("updown");
		}
		else
		{
			if (Vector3.Angle(this.foxHandler.GetDir(), Vector3.down) <= 15f)
			{
				this.sprite.DoAnim("updown");
			}
		}
		// Leaves updown, turn or any other non-tail animation to finish before posing the tail.
		if (this.sprite.IsAnimating() && this.sprite.GetCurAnim().name != "tail")
		{
			return;
		}
		UVAnimation tailAnim = this.sprite.GetAnim("tail");
		if (tailAnim != null)
		{
			// Example: speedMax 10 and sensitivity 0.5 give a factor of 0.2. With a 5-frame tail
			// and velocity.x of 8, floor(8*0.2*4)=6, which is clamped to frame 4. A sensitivity
			// below 1 makes the full swing appear at a lower speed.
			float speedFactor = 1f / this.foxHandler.speedMax;
			float currentControlSensitivity = Managers.GetApp().GetCurrentControlSensitivity();
			if (currentControlSensitivity < 1f)
			{
				speedFactor /= currentControlSensitivity;
			}
			float frame = Mathf.FloorToInt(Mathf.Abs(this.thisRigidbody.velocity.x * speedFactor * (float)(tailAnim.GetFrameCount() - 1)));
			frame = Mathf.Clamp(frame, 0f, (float)(tailAnim.GetFrameCount() - 1));
			PoseAnim(this.sprite, "tail", (int)frame);
		}
	}

	/// <summary>
	/// zCatch moves the sprite's depth offset for the catch animation. On completion, CatchComplete
	/// decides whether the grab succeeded.
	/// </summary>
	private void CatchAnimate()
	{
		this.sprite = this.superSprite.GetSprite(0);
		this.sprite.offset.z = this.offset.zCatch;
		this.sprite.SetAnimCompleteDelegate(delegate
		{
			CatchComplete();
		});
		this.sprite.DoAnim("catch");
	}

	/// <summary>
	/// Entry point from the pickup button and from touch-zone entry. It resets the completion flag,
	/// and Update then runs CatchUpdate every frame.
	/// </summary>
	private void CatchBegin()
	{
		this.isCatchAnimComplete = false;
		if (this.state != FoxAI.AIState.catching)
		{
			SetState(FoxAI.AIState.catching);
		}
	}

	/// <summary>
	/// There are three paths. With Mtp active, the fox slows toward the selected target and
	/// animates. With non-touch controls, it rushes downward until near the ground. On a
	/// touchscreen without Mtp, nothing happens, and the state stays catching.
	/// </summary>
	private void CatchUpdate()
	{
		this.isCatchAnimComplete = false;
		RaycastHit raycastHit = default(RaycastHit);
		bool hasHit = false;
		if (Managers.GetApp().isMtpActive)
		{
			if (this.selectedTarget)
			{
				Vector3 direction = this.selectedTarget.collider.bounds.center - this.thisCollider.bounds.center;
				// Sweeps a sphere with half the fox's collider width toward the target. A hit
				// closer than 1 unit scales velocity by distance*0.25; for example, 0.8 gives a
				// factor of 0.2, which brakes the approach.
				hasHit = Physics.SphereCast(this.thisCollider.bounds.center, this.thisCollider.bounds.extents.x, direction, out raycastHit, float.PositiveInfinity, ((1 << LayerMask.NameToLayer("Physics")) | (1 << LayerMask.NameToLayer("Preys"))) | (1 << LayerMask.NameToLayer("UnderwaterBound")) | (1 << LayerMask.NameToLayer("IntangibleItem")));
				if (hasHit && raycastHit.distance > 0f && raycastHit.distance < 1f)
				{
					this.thisRigidbody.velocity *= raycastHit.distance * 0.25f;
				}
			}
			this.CatchAnimate();
			return;
		}
		if (Managers.GetApp().GetControl() != Control.Touchscreen)
		{
			if (this.rushReady)
			{
				// Caps the speed at rushSpeedMax, then adds rushSpeed*deltaTime*100 downward; 1 at
				// 0.016 s is 1.6 per frame. Within 1 unit, vertical speed is multiplied by the
				// distance, and below 0.3 units the rush ends.
				hasHit = Physics.SphereCast(this.thisCollider.bounds.center, this.thisCollider.bounds.extents.x, Vector3.down, out raycastHit, float.PositiveInfinity, ((1 << LayerMask.NameToLayer("Physics")) | (1 << LayerMask.NameToLayer("Preys"))) | (1 << LayerMask.NameToLayer("UnderwaterBound")) | (1 << LayerMask.NameToLayer("IntangibleItem")));
				if (hasHit && raycastHit.distance > 0f)
				{
					if (this.thisRigidbody.velocity.sqrMagnitude > this.rushSpeedMax * this.rushSpeedMax)
					{
						this.thisRigidbody.velocity = this.thisRigidbody.velocity.normalized * this.rushSpeedMax;
					}
					float velocityY = this.thisRigidbody.velocity.y - this.rushSpeed * Time.deltaTime * 100f;
					this.thisRigidbody.velocity = new Vector3(this.thisRigidbody.velocity.x, velocityY, this.thisRigidbody.velocity.z);
					if (raycastHit.distance < 1f)
					{
						float y = this.thisRigidbody.velocity.y * raycastHit.distance;
						this.thisRigidbody.velocity = new Vector3(this.thisRigidbody.velocity.x, y, this.thisRigidbody.velocity.z);
						if (raycastHit.distance < 0.3f)
						{
							this.rushReady = false;
						}
					}
				}
				// When the cast hits nothing, raycastHit stays default, and its distance of 0
				// passes the < 2 test, so the catch animation plays.
				if (raycastHit.distance < 2f || this.GetPickableItems().Count > 0)
				{
					this.CatchAnimate();
				}
			}
			else
			{
				this.CatchAnimate();
			}
		}
	}

	/// <summary>
	/// With Mtp active, the selected target is taken, and a failure returns the fox to idle.
	/// Otherwise, non-touch controls pick the nearest visible pickable item. A failure then leaves
	/// the state at catching, so CatchUpdate replays the animation on the next frame.
	/// </summary>
	private void CatchComplete()
	{
		this.isCatchAnimComplete = true;
		this.sprite = this.superSprite.GetSprite(0);
		if (this.state == FoxAI.AIState.catching)
		{
			if (Managers.GetApp().isMtpActive)
			{
				if (!TryToTake(this.selectedTarget))
				{
					SetState(FoxAI.AIState.idle);
				}
			}
			else
			{
				if (Managers.GetApp().GetControl() != Control.Touchscreen && this.GetPickableItems().Count > 0)
				{
					this.selectedTarget = GetTargetItem(this.pickableItems, this.thisCollider.bounds.center, true);
					TryToTake(this.selectedTarget);
				}
			}
			this.sprite.SetAnimCompleteDelegate(null);
		}
	}

	/// <summary>
	/// Null and Immortal-tagged objects fail without counting as an attempt. Success needs a clear
	/// line of sight, membership in pickableItems and a PickableItem component. It then announces
	/// the catch, stores getItem, enters cargo and plays the sound that matches the tag.
	/// </summary>
	private bool TryToTake(GameObject item)
	{
		bool result;
		if (item == null)
		{
			result = false;
		}
		else
		{
			if (!(item.tag == "Immortal"))
			{
				if (!IsObstacleOnSight(item) && this.pickableItems.Contains(item) && item.GetComponent<PickableItem>() != null)
				{
					this.foxHandler.SetUseMtpDoubleTapSpeedCoof(false);
					this.catchAttemptsCounter = 0;
					new MessageOnCatchPrey(item, this.thisGameObject);
					this.getItem = item;
					this.sprite.SetAnimCompleteDelegate(null);
					SetState(FoxAI.AIState.cargo);
					if (this.sounds.catchPrey && item.tag == "Prey")
					{
						Managers.GetSound().DoAudio(SoundType.Sfx, this.sounds.catchPrey, this.thisTransform);
					}
					else
					{
						if (this.sounds.pickItem && item.tag == "Item")
						{
							Managers.GetSound().DoAudio(SoundType.Sfx, this.sounds.pickItem, this.thisTransform);
						}
					}
					result = true;
				}
				else
				{
					// Every second consecutive failure calls ReactOnCatchFailed and restarts the
					// count.
					this.catchAttemptsCounter++;
					if (this.catchAttemptsCounter == 2)
					{
						this.catchAttemptsCounter = 0;
						Managers.GetAss().ReactOnCatchFailed(item);
					}
					result = false;
				}
			}
			else
			{
				result = false;
			}
		}
		return result;
	}

	/// <summary>
	/// Replays the cargo animation on sprite sheet 2 every frame while the item is held, if that
	/// sheet has the animation.
	/// </summary>
	private void Cargo()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.offset.y = this.offset.yDefault;
		this.sprite.offset.z = this.offset.zCargo;
		UVAnimation cargoAnim = this.sprite.GetAnim("cargo");
		if (cargoAnim != null)
		{
			this.sprite.DoAnim(cargoAnim);
		}
	}

	private void Dangle()
	{
		this.sprite = this.superSprite.GetSprite(0);
		this.sprite.offset.z = this.offset.zDefault;
		if (this.sprite.IsAnimating() && this.sprite.GetCurAnim().name == "hang")
		{
			return;
		}
		this.sprite.DoAnim("hang");
	}

	/// <summary>
	/// Only acts in idle and dangle. Example: with sensitivity 1, a speed under 4 (squared under
	/// 16) for more than waitBeforeDangle (2 s) enters dangle. Any faster frame resets the timer,
	/// stops hang and returns the fox to idle.
	/// </summary>
	private void CheckDangling()
	{
		if (this.state != FoxAI.AIState.idle && this.state != FoxAI.AIState.dangle)
		{
			return;
		}
		if (this.thisRigidbody.velocity.sqrMagnitude < Mathf.Pow(4f * Managers.GetApp().GetCurrentControlSensitivity(), 2f))
		{
			this.dangleTimer += Time.deltaTime;
			if (this.state != FoxAI.AIState.dangle && this.dangleTimer > this.waitBeforeDangle)
			{
				SetState(FoxAI.AIState.dangle);
			}
		}
		else
		{
			this.dangleTimer = 0f;
			this.sprite = this.superSprite.GetSprite(0);
			if (this.sprite.IsAnimating() && this.sprite.GetCurAnim().name == "hang")
			{
				this.sprite.StopAnim();
			}
			if (this.state != FoxAI.AIState.idle)
			{
				SetState(FoxAI.AIState.idle);
			}
		}
	}

	/// <summary>
	/// Score, Smash and the throws share one pattern. Update restarts the animation each frame, and
	/// the completion handler clears itself and returns to idle only if the state is still the one
	/// that started it, so a newer state is kept.
	/// </summary>
	private void Score()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.offset.y = this.offset.yDefault;
		this.sprite.SetAnimCompleteDelegate(delegate
		{
			ScoreComplete();
		});
		this.sprite.DoAnim("success");
	}

	private void ScoreComplete()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.SetAnimCompleteDelegate(null);
		if (this.state == FoxAI.AIState.score)
		{
			SetState(FoxAI.AIState.idle);
		}
	}

	private void Smash()
	{
		this.sprite = this.superSprite.GetSprite(1);
		this.sprite.offset.y = this.offset.yDefault;
		this.sprite.SetAnimCompleteDelegate(delegate
		{
			SmashComplete();
		});
		this.sprite.DoAnim("smash");
	}

	private void SmashComplete()
	{
		this.sprite = this.superSprite.GetSprite(1);
		this.sprite.SetAnimCompleteDelegate(null);
		if (this.state == FoxAI.AIState.smash)
		{
			SetState(FoxAI.AIState.idle);
		}
	}

	/// <summary>
	/// The push animation plays only while |input x| exceeds pushSensitivity; otherwise frame 0 is
	/// held. Facing comes from the summed contact normals: a normal pointing left (x ≤ -0.1) means
	/// the wall is on the right, so the fox faces right.
	/// </summary>
	private void Push()
	{
		this.sprite = this.superSprite.GetSprite(1);
		this.sprite.offset.y = this.offset.yDefault;
		if (Mathf.Abs(this.foxHandler.GetDir().x) > this.pushSensitivity)
		{
			this.sprite.DoAnim("push");
		}
		else
		{
			PoseAnim(this.sprite, "push", 0);
		}
		if (this.contactNormalSum.x <= -this.pushSensitivity)
		{
			SetDirection(AI.DirectionType.right);
		}
		else
		{
			if (this.contactNormalSum.x > this.pushSensitivity)
			{
				SetDirection(AI.DirectionType.left);
			}
		}
		CorrectDirection(this.moveDirection);
	}

	private void Land()
	{
		this.sprite = this.superSprite.GetSprite(1);
		this.sprite.offset.y = this.offset.yStand;
		this.sprite.SetAnimCompleteDelegate(delegate
		{
			LandComplete();
		});
		this.sprite.DoAnim("land");
	}

	/// <summary>
	/// Unlike the other completion handlers, this one sets stand without checking the current
	/// state.
	/// </summary>
	private void LandComplete()
	{
		CorrectDirection(this.moveDirection);
		this.sprite = this.superSprite.GetSprite(1);
		this.sprite.SetAnimCompleteDelegate(null);
		SetState(FoxAI.AIState.stand);
	}

	/// <summary>
	/// Waits while the turn animation plays on sheet 0. A speed exactly equal to walkSensitivity
	/// matches neither branch, so the current animation is kept.
	/// </summary>
	private void Stand()
	{
		this.sprite = this.superSprite.GetSprite(0);
		if (this.sprite.IsAnimating() && this.sprite.GetCurAnim().name == "turn")
		{
			return;
		}
		if (Mathf.Abs(this.thisRigidbody.velocity.x) < this.walkSensitivity)
		{
			this.sprite = this.superSprite.GetSprite(1);
			this.sprite.offset.y = this.offset.yStand;
			this.sprite.DoAnim("stand");
		}
		else
		{
			if (Mathf.Abs(this.thisRigidbody.velocity.x) > this.walkSensitivity)
			{
				this.sprite = this.superSprite.GetSprite(2);
				this.sprite.offset.y = this.offset.yStand;
				this.sprite.DoAnim("walk");
				int minFramerate = 12;
				int maxFramerate = 20;
				int fullSpeed = 15;
				// Example: |velocity.x| of 7.5 gives 12 + 7.5/15*8 = 16 fps, and any speed of 15
				// or more is clamped to 20 fps.
				int framerate = (int)(minFramerate + Mathf.Abs(this.thisRigidbody.velocity.x) / fullSpeed * (maxFramerate - minFramerate));
				framerate = Mathf.Clamp(framerate, minFramerate, maxFramerate);
				framerate = Mathf.RoundToInt(framerate);
				this.sprite.SetFramerate(framerate);
			}
		}
	}

	private void Throw()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.offset.y = this.offset.yDefault;
		this.sprite.SetAnimCompleteDelegate(delegate
		{
			ThrowComplete();
		});
		this.sprite.DoAnim("throw");
	}

	/// <summary>
	/// DropItem sets scale directly, so the facing is re-synced after the throw.
	/// </summary>
	private void ThrowComplete()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.SetAnimCompleteDelegate(null);
		if (this.state == FoxAI.AIState.throwHorizontal)
		{
			SetState(FoxAI.AIState.idle);
		}
		CorrectDirection(this.moveDirection);
	}

	/// <summary>
	/// Uses zThrow for depth, and ThrowUpComplete restores zDefault.
	/// </summary>
	private void ThrowUp()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.offset.y = this.offset.yDefault;
		this.sprite.offset.z = this.offset.zThrow;
		this.sprite.SetAnimCompleteDelegate(delegate
		{
			ThrowUpComplete();
		});
		this.sprite.DoAnim("throw_up");
	}

	private void ThrowUpComplete()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.offset.z = this.offset.zDefault;
		this.sprite.SetAnimCompleteDelegate(null);
		if (this.state == FoxAI.AIState.throwUp)
		{
			SetState(FoxAI.AIState.idle);
		}
	}

	private void ThrowDown()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.offset.y = this.offset.yDefault;
		this.sprite.SetAnimCompleteDelegate(delegate
		{
			ThrowDownComplete();
		});
		this.sprite.DoAnim("throw_down");
	}

	private void ThrowDownComplete()
	{
		this.sprite = this.superSprite.GetSprite(2);
		this.sprite.SetAnimCompleteDelegate(null);
		if (this.state == FoxAI.AIState.throwDown)
		{
			SetState(FoxAI.AIState.idle);
		}
	}

	protected virtual void SetState()
	{
		SetState(FoxAI.AIState.idle);
	}

	protected virtual void SetState(FoxAI.AIState s)
	{
		SetState(s, string.Empty);
	}

	/// <summary>
	/// A non-empty debugId logs the transition. The parameterless and single-argument overloads
	/// pass an empty id, so they do not log.
	/// </summary>
	protected virtual void SetState(FoxAI.AIState s, string debugId)
	{
		if (debugId.Length > 0)
		{
			D.Log(string.Concat(new object[]
			{
				"SetState ",
				this.state,
				" --> ",
				s,
				", debugId =",
				debugId
			}));
		}
		this.prevState = this.state;
		this.state = s;
	}

	public virtual FoxAI.AIState GetState()
	{
		return this.state;
	}

	private void SetDirection(AI.DirectionType d)
	{
		this.prevMoveDirection = this.moveDirection;
		this.moveDirection = d;
	}

	/// <summary>
	/// Trims one old normal per call, sums the rest and classifies the sum. Example: floor (0,1,0)
	/// plus wall (-1,0,0) gives (-1,1,0), which is 45 degrees from up, so the fox counts as landed,
	/// not smashed.
	/// </summary>
	private void PlaceOnGround()
	{
		if (this.contactNormals.Count > this.contactNormalsMax)
		{
			this.contactNormals.RemoveAt(0);
		}
		Vector3 sum = Vector3.zero;
		foreach (Vector3 current in this.contactNormals)
		{
			sum += current;
		}
		if (sum != this.contactNormalSum)
		{
			this.contactNormalSum = sum;
		}
		if (this.contactNormalSum != Vector3.zero)
		{
			this.smashed = this.IsSmashed(this.contactNormalSum);
			this.landed = this.IsLanded(this.contactNormalSum);
		}
		else
		{
			this.smashed = false;
			this.landed = false;
		}
		// Walks backwards so removals do not shift unvisited entries. Destroyed objects test false
		// and are purged.
		for (int i = this.bottomObjects.Count - 1; i >= 0; i--)
		{
			if (!this.bottomObjects[i])
			{
				this.bottomObjects.Remove(this.bottomObjects[i]);
			}
		}
		if (this.bottomObjects.Count == 0)
		{
			if (this.state == FoxAI.AIState.stand || this.state == FoxAI.AIState.land || this.state == FoxAI.AIState.push)
			{
				SetState(FoxAI.AIState.idle);
			}
		}
		// Keeps push while the input points sideways (45–135 degrees from up), and keeps stand
		// while the input points down (135 degrees or more).
		if ((this.state == FoxAI.AIState.push && Vector3.Angle(this.foxHandler.GetDir(), Vector3.up) >= 45f && Vector3.Angle(this.foxHandler.GetDir(), Vector3.up) < 135f) || (this.state == FoxAI.AIState.stand && Vector3.Angle(this.foxHandler.GetDir(), Vector3.up) >= 135f))
		{
			return;
		}
		if (this.bottomObjects.Count > 0)
		{
			// Smash contact turns into push, and landing contact into stand. Neither transition
			// interrupts catching or cargo.
			if (this.smashed && this.state != FoxAI.AIState.push && this.state != FoxAI.AIState.smash && this.state != FoxAI.AIState.catching && this.state != FoxAI.AIState.cargo)
			{
				SetState(FoxAI.AIState.push);
			}
			else
			{
				if (this.landed && this.state != FoxAI.AIState.land && this.state != FoxAI.AIState.stand && this.state != FoxAI.AIState.catching && this.state != FoxAI.AIState.cargo)
				{
					SetState(FoxAI.AIState.stand);
				}
			}
		}
	}

	/// <summary>
	/// Only acts while carrying. An upward y is divided by 1.5 and selects throwUp; otherwise
	/// throwDown. A non-zero x then overrides both with throwHorizontal and sets facing. Example:
	/// (1,1,0) becomes (1,0.667,0), giving scale -1, recoil (-30,-20,0) and force (20,13.3,0).
	/// </summary>
	private void DropItem(Vector3 dropDirection)
	{
		if (this.state == FoxAI.AIState.cargo)
		{
			if (dropDirection.y > 0f)
			{
				dropDirection.y = dropDirection.y / 1.5f;
				SetState(FoxAI.AIState.throwUp);
			}
			else
			{
				if (dropDirection.y <= 0f)
				{
					SetState(FoxAI.AIState.throwDown);
				}
			}
			if (dropDirection.x < 0f)
			{
				SetDirection(AI.DirectionType.left);
				Vector3 scale = this.thisTransform.localScale;
				this.thisTransform.localScale = new Vector3(1f, scale.y, scale.z);
				SetState(FoxAI.AIState.throwHorizontal);
			}
			else
			{
				if (dropDirection.x > 0f)
				{
					SetDirection(AI.DirectionType.right);
					Vector3 scale = this.thisTransform.localScale;
					this.thisTransform.localScale = new Vector3(-1f, scale.y, scale.z);
					SetState(FoxAI.AIState.throwHorizontal);
				}
			}
			Vector3 recoil = -dropDirection * 30f;
			// A zero direction gets a straight-up recoil of 30 instead of none.
			if (dropDirection == Vector3.zero)
			{
				recoil = Vector3.up * 30f;
			}
			this.thisRigidbody.AddForce(recoil, ForceMode.Impulse);
			new MessageOnDropPrey(this.getItem, this.thisGameObject, dropDirection * this.shotForce);
			this.getItem = null;
		}
		else
		{
			SetState(FoxAI.AIState.idle);
		}
	}

	/// <summary>
	/// Red and blue spheres show the zoomed and base finger-zone radii around the fox. Green and
	/// yellow show the zoomed and base target radii around the finger.
	/// </summary>
	public override void OnDrawGizmosSelected()
	{
		if (!Application.isPlaying)
		{
			return;
		}
		Gizmos.color = Color.red;
		Gizmos.DrawWireSphere(this.thisCollider.bounds.center, Managers.GetGUI().GetZoomedMainFingerZoneRadius());
		Gizmos.color = Color.blue;
		Gizmos.DrawWireSphere(this.thisCollider.bounds.center, GUIManager2.mainFingerZoneRadius);
		Vector3 mainFingerWorldPosition = Managers.GetGUI().mainFingerWorldPosition;
		Gizmos.color = Color.green;
		Gizmos.DrawWireSphere(mainFingerWorldPosition, Managers.GetGUI().GetZoomedMainFingerTargetRadius());
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireSphere(mainFingerWorldPosition, GUIManager2.mainFingerTargetRadius);
	}

	/// <summary>
	/// The isPedantAchi check applies to every layer, and a relative speed above about 3.16 clears
	/// it. Only Physics-layer hits classify the first contact normal.
	/// </summary>
	public override void OnCollisionEnter(Collision collision)
	{
		if (this.isPedantAchi && collision.relativeVelocity.sqrMagnitude > 10f)
		{
			this.isPedantAchi = false;
		}
		GameObject obj = collision.gameObject;
		if (obj.layer == LayerMask.NameToLayer("Physics"))
		{
			Vector3 normal = collision.contacts[0].normal;
			this.smashed = this.IsSmashed(normal);
			this.landed = this.IsLanded(normal);
			// A relative speed above 10 plays a random hit sound and can start smash. hitItem must
			// not be empty.
			if (collision.relativeVelocity.sqrMagnitude > 100f)
			{
				if (!this.isHurt)
				{
					Managers.GetSound().DoAudio(SoundType.Sfx, this.sounds.hitItem[UnityEngine.Random.Range(0, this.sounds.hitItem.Length)], this.thisTransform);
				}
				if (this.smashed && this.state != FoxAI.AIState.smash && this.state != FoxAI.AIState.catching && this.state != FoxAI.AIState.cargo)
				{
					SetState(FoxAI.AIState.smash);
				}
			}
			if ((this.landed || this.smashed) && !this.bottomObjects.Contains(obj))
			{
				this.bottomObjects.Add(obj);
			}
			if (this.landed && this.state != FoxAI.AIState.land && this.state != FoxAI.AIState.stand && this.state != FoxAI.AIState.catching && this.state != FoxAI.AIState.cargo)
			{
				SetState(FoxAI.AIState.land);
			}
		}
	}

	/// <summary>
	/// Stops collecting while the buffer is over its limit. Rounding to two decimals makes nearly
	/// equal normals compare equal, so Contains removes duplicates. Normals more than 135 degrees
	/// from up are ignored.
	/// </summary>
	public override void OnCollisionStay(Collision collision)
	{
		if (this.contactNormals.Count > this.contactNormalsMax)
		{
			return;
		}
		if (collision.gameObject.layer != LayerMask.NameToLayer("Physics"))
		{
			return;
		}
		if (collision.gameObject.layer == LayerMask.NameToLayer("Physics"))
		{
			Vector3 normal;
			int i = 0;
			ContactPoint[] contacts = collision.contacts;
			int length = contacts.Length;
			while (i < length)
			{
				normal = default(Vector3);
				normal.x = (float)System.Math.Round(contacts[i].normal.x, 2);
				normal.y = (float)System.Math.Round(contacts[i].normal.y, 2);
				normal.z = (float)System.Math.Round(contacts[i].normal.z, 2);
				if (Vector3.Angle(normal, Vector3.up) < 135f && !this.contactNormals.Contains(normal))
				{
					this.contactNormals.Add(normal);
				}
				i++;
			}
		}
	}

	/// <summary>
	/// Objects are removed whatever their layer. Once none are left, the fox goes idle and the
	/// normals are cleared, unless it is in smash, catching or cargo.
	/// </summary>
	public override void OnCollisionExit(Collision collision)
	{
		GameObject obj = collision.gameObject;
		this.bottomObjects.Remove(obj);
		if ((this.bottomObjects.Count == 0 && this.state != FoxAI.AIState.smash) && this.state != FoxAI.AIState.catching && this.state != FoxAI.AIState.cargo)
		{
			this.contactNormals.Clear();
			SetState(FoxAI.AIState.idle);
		}
	}

	/// <summary>
	/// Delegates built from the same method and target compare equal, so the matching -= in
	/// OnDisable removes these handlers.
	/// </summary>
	public virtual void OnEnable()
	{
		Managers.GetApp().customTapGesture.OnGesture += new GestureRecognizerTS<TapGesture>.GestureEventHandler(this.OnTap);
		Managers.GetApp().customDoubleTapGesture.OnGesture += new GestureRecognizerTS<TapGesture>.GestureEventHandler(this.OnDoubleTap);
		Managers.GetApp().customDragGesture.OnGesture += new GestureRecognizerTS<DragGesture>.GestureEventHandler(this.OnDrag);
		Managers.GetApp().customSwipeGesture.OnGesture += new GestureRecognizerTS<SwipeGesture>.GestureEventHandler(this.OnSwipe);
	}

	public virtual void OnDisable()
	{
		Managers.GetApp().customTapGesture.OnGesture -= new GestureRecognizerTS<TapGesture>.GestureEventHandler(this.OnTap);
		Managers.GetApp().customDoubleTapGesture.OnGesture -= new GestureRecognizerTS<TapGesture>.GestureEventHandler(this.OnDoubleTap);
		Managers.GetApp().customDragGesture.OnGesture -= new GestureRecognizerTS<DragGesture>.GestureEventHandler(this.OnDrag);
		Managers.GetApp().customSwipeGesture.OnGesture -= new GestureRecognizerTS<SwipeGesture>.GestureEventHandler(this.OnSwipe);
	}

	/// <summary>
	/// Ignores a tap within 0.1 s of the last double tap. Otherwise it collects Prey and Item
	/// colliders within the zoomed target radius around the tap, converted to world space at the
	/// fox's depth, and selects the nearest, preferring prey.
	/// </summary>
	private void OnTap(TapGesture gesture)
	{
		if (Managers.GetApp().isMtpActive)
		{
			if (Time.realtimeSinceStartup - this.lastDoubleTapTime < 0.1f)
			{
				D.Log("[FoxAI] OnTap: this tap event was throttled and skipped.");
				return;
			}
			Vector2 position = gesture.Position;
			this.ProduceTouchSfx(Managers.GetGUI().mainFingerWorldPosition);
			if (Math.IsChanceGained(0.5f))
			{
				Managers.GetSound().DoAudio(SoundType.Sfx, this.sounds.startMove[UnityEngine.Random.Range(0, this.sounds.startMove.Length)], this.thisTransform);
			}
			this.foxHandler.SetUseMtpDoubleTapSpeedCoof(false);
			this.ResetTargets();
			float zoomedMainFingerTargetRadius = Managers.GetGUI().GetZoomedMainFingerTargetRadius();
			Vector3 tapPoint = this.thisCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, this.thisCollider.bounds.center.z));
			Collider[] nearColliders = Physics.OverlapSphere(tapPoint, zoomedMainFingerTargetRadius, 1 << LayerMask.NameToLayer("Physics") | 1 << LayerMask.NameToLayer("Preys"));
			for (int i = 0; i < nearColliders.Length; i++)
			{
				Collider nearCollider = nearColliders[i];
				if (nearCollider.tag == "Prey" || nearCollider.tag == "Item")
				{
					this.fingerTargets.Add(nearCollider.gameObject);
				}
			}
			this.selectedTarget = GetTargetItem(this.fingerTargets, tapPoint);
			// While carrying, tapping a different target drops the held item with a zero
			// direction, which goes through DropItem as throwDown.
			if (this.state == FoxAI.AIState.cargo)
			{
				this.isSwipeThrowReady = false;
				if (this.selectedTarget && this.selectedTarget != this.getItem)
				{
					new MessageOnPickupBtnRelease(Vector3.zero, this.selectedTarget);
				}
			}
			// Selection is announced when it differs from the carried item, or when nothing is
			// carried and nothing was hit.
			if (this.selectedTarget != this.getItem || (this.selectedTarget == this.getItem && this.getItem == null))
			{
				if (this.selectedTarget != null)
				{
					Managers.GetSound().DoAudio(SoundType.Sfx, this.sounds.targetSelection, this.thisTransform);
				}
				new MessageOnItemSelect(this.selectedTarget, this.GetPickableItems());
			}
		}
	}

	/// <summary>
	/// Marks the tap time and turns the double-tap speed coefficient on. While carrying, a double
	/// tap inside the zone around the fox drops the item with no target.
	/// </summary>
	private void OnDoubleTap(TapGesture gesture)
	{
		if (Managers.GetApp().isMtpActive)
		{
			Vector2 position = gesture.Position;
			D.Log(string.Format("[FoxAI] OnDoubleTap: {0} with state {1}", position, this.state));
			this.lastDoubleTapTime = Time.realtimeSinceStartup;
			this.foxHandler.SetUseMtpDoubleTapSpeedCoof(true);
			if (this.state == FoxAI.AIState.cargo)
			{
				float zoomedMainFingerZoneRadius = Managers.GetGUI().GetZoomedMainFingerZoneRadius();
				Vector3 sourcePos = this.thisCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, this.thisCollider.bounds.center.z));
				if (Math.CheckSphere(sourcePos, this.thisCollider.bounds.center, zoomedMainFingerZoneRadius))
				{
					this.ResetTargets();
					new MessageOnPickupBtnRelease(Vector3.zero, null);
				}
			}
		}
	}

	/// <summary>
	/// A throw needs cargo, a swipe that starts inside the zone around the fox and a drag that
	/// armed isSwipeThrowReady. The gesture direction becomes the throw vector.
	/// </summary>
	private void OnSwipe(SwipeGesture source)
	{
		if (Managers.GetApp().isMtpActive)
		{
			Trace(string.Format("swipe: move={0}, dir={1}, vel={2}", source.Move, source.Direction, source.Velocity));
			if (this.state == FoxAI.AIState.cargo)
			{
				float zoomedMainFingerZoneRadius = Managers.GetGUI().GetZoomedMainFingerZoneRadius();
				Vector2 startPosition = source.StartPosition;
				Vector3 sourcePos = this.thisCamera.ScreenToWorldPoint(new Vector3(startPosition.x, startPosition.y, this.thisCollider.bounds.center.z));
				if (Math.CheckSphere(sourcePos, this.thisCollider.bounds.center, zoomedMainFingerZoneRadius) && this.isSwipeThrowReady)
				{
					this.selectedTarget = null;
					this.isSwipeThrowReady = false;
					new MessageOnPickupBtnRelease(Helpers.GestureDirectionToVector3(source.Direction));
				}
			}
		}
	}

	private void OnDrag(DragGesture gesture)
	{
		if (Managers.GetApp().isMtpActive)
		{
			Vector2 position = gesture.Position;
			// When not carrying, the start of a drag clears targets and announces the now-null
			// selection. When carrying, it arms or disarms the swipe throw depending on whether it
			// began inside the zone.
			if (gesture.Phase == ContinuousGesturePhase.Started)
			{
				float zoomedMainFingerZoneRadius = Managers.GetGUI().GetZoomedMainFingerZoneRadius();
				Vector3 sourcePos = this.thisCamera.ScreenToWorldPoint(new Vector3(position.x, position.y, this.thisCollider.bounds.center.z));
				if (this.state != FoxAI.AIState.cargo)
				{
					this.ProduceTouchSfx(Managers.GetGUI().mainFingerWorldPosition);
					this.ResetTargets();
					new MessageOnItemSelect(this.selectedTarget);
				}
				if (this.state == FoxAI.AIState.cargo)
				{
					if (Math.CheckSphere(sourcePos, this.thisCollider.bounds.center, zoomedMainFingerZoneRadius))
					{
						this.isSwipeThrowReady = true;
					}
					else
					{
						this.isSwipeThrowReady = false;
					}
				}
			}
			else
			{
				if (gesture.Phase == ContinuousGesturePhase.Ended)
				{
					this.ProduceTouchSfx(Managers.GetGUI().mainFingerWorldPosition);
				}
			}
		}
	}

	public virtual void _OnPickupBtnClick(MessageOnPickupBtnClick msg)
	{
		if (this.state != FoxAI.AIState.cargo)
		{
			this.CatchBegin();
		}
		this.catchBtn = true;
	}

	/// <summary>
	/// Releasing always goes through DropItem, which sends the fox to idle when nothing is carried,
	/// and re-arms the rush.
	/// </summary>
	public virtual void _OnPickupBtnRelease(MessageOnPickupBtnRelease msg)
	{
		DropItem(msg.direction);
		this.catchBtn = false;
		this.rushReady = true;
	}

	public virtual void _OnScorePrey(MessageOnScorePrey msg)
	{
		if (this.state == FoxAI.AIState.cargo)
		{
			SetState(FoxAI.AIState.score);
			this.getItem = null;
			Managers.GetSound().PlayAudio(SoundType.Sfx, this.sounds.success, this.thisTransform);
		}
	}

	public virtual void _OnCheckpointEnter(MessageOnCheckpointEnter msg)
	{
		this.pickableItems.Remove(msg.prey);
		Trace("_OnCheckpointEnter: Потенциальных жертв " + this.pickableItems.Count);
	}

	/// <summary>
	/// Pushes velocity back along the hit normal by msg.speed, drops any carried item with
	/// DropReason.OTHER and returns the fox to idle.
	/// </summary>
	public virtual void _OnPrick(MessageOnPrick msg)
	{
		this.thisRigidbody.velocity -= msg.normal * msg.speed;
		if (this.state == FoxAI.AIState.cargo)
		{
			new MessageOnDropPrey(this.getItem, this.thisGameObject, DropReason.OTHER);
			this.getItem = null;
		}
		this.isHurt = true;
		Managers.GetSound().DoAudio(SoundType.Sfx, this.sounds.hurt, this.thisTransform);
		this.isHurt = false;
		SetState(FoxAI.AIState.idle);
	}

	/// <summary>
	/// Adds tagged objects only once. On a touchscreen, entering the zone of the selected target
	/// starts a catch automatically.
	/// </summary>
	public virtual void _OnPickableZoneEnter(MessageOnPickableZoneEnter msg)
	{
		GameObject prey = msg.prey;
		if (((prey.tag == "Prey" || prey.tag == "Immortal") || prey.tag == "Item") && !this.pickableItems.Contains(prey))
		{
			this.pickableItems.Add(prey);
			Trace(string.Format("[FoxAI] OnTriggerEnter: Potential preys count: {0}", this.pickableItems.Count));
		}
		if (Managers.GetApp().GetControl() == Control.Touchscreen && this.selectedTarget == prey && this.state != FoxAI.AIState.cargo)
		{
			this.CatchBegin();
		}
	}

	public virtual void _OnPickableZoneExit(MessageOnPickableZoneExit msg)
	{
		GameObject prey = msg.prey;
		if ((prey.tag == "Prey" || prey.tag == "Immortal") || prey.tag == "Item")
		{
			this.pickableItems.Remove(prey);
			Trace("[FoxAI] OnTriggerExit: Potential preys count: " + this.pickableItems.Count);
		}
	}

	public virtual void _ChangeOption(MessageChangeOption msg)
	{
		this.control = Managers.GetApp().GetControl();
	}

	/// <summary>
	/// Spawns the touch effect only when the point lies outside the finger zone around the fox,
	/// shifted 1 unit toward negative z.
	/// </summary>
	private void ProduceTouchSfx(Vector3 pos)
	{
		float zoomedMainFingerZoneRadius = Managers.GetGUI().GetZoomedMainFingerZoneRadius();
		if (!Math.CheckSphere(pos, this.thisCollider.bounds.center, zoomedMainFingerZoneRadius))
		{
			PoolManager.Pools["Particles"].Spawn(this.touchSelectionSfx, pos + new Vector3(0f, 0f, -1f), Quaternion.identity);
		}
	}

	/// <summary>
	/// Replaces the field with the cleaned list and returns the field itself, so callers see later
	/// changes to it.
	/// </summary>
	public virtual List<GameObject> GetPickableItems()
	{
		this.pickableItems = Helpers.Clean<GameObject>(this.pickableItems);
		return this.pickableItems;
	}

	/// <summary>
	/// Finds the nearest object by squared distance, but any Prey beats any Item. Example: Item at
	/// 1, Prey at 9, then Prey at 4 selects the Item, then replaces it with the Prey at 9, then the
	/// Prey at 4. Null entries are skipped, and an empty list returns null.
	/// </summary>
	private GameObject GetTargetItem(List<GameObject> list, Vector3 point, bool obstacleCheck)
	{
		float minDistance = float.PositiveInfinity;
		float distance;
		GameObject result = null;
		using (List<GameObject>.Enumerator enumerator = list.GetEnumerator())
		{
			while (enumerator.MoveNext())
			{
				GameObject current = enumerator.Current;
				if (!(current == null))
				{
					if (obstacleCheck && IsObstacleOnSight(current))
					{
						continue;
					}
					distance = (point - current.collider.bounds.center).sqrMagnitude;
					if (result && result.tag == "Item" && current.tag == "Prey")
					{
						minDistance = distance;
						result = current;
					}
					else
					{
						if (!(result && result.tag == "Prey" && current.tag == "Item"))
						{
							if (distance < minDistance)
							{
								minDistance = distance;
								result = current;
							}
						}
					}
				}
			}
		}
		return result;
	}

	private GameObject GetTargetItem(List<GameObject> list, Vector3 point)
	{
		return this.GetTargetItem(list, point, false);
	}

	private void ResetTargets()
	{
		this.fingerTargets.Clear();
		this.selectedTarget = null;
	}

	public virtual bool IsStand()
	{
		return this.state == FoxAI.AIState.stand;
	}

	public virtual bool IsCatchAnimComplete()
	{
		return this.isCatchAnimComplete && this.state == FoxAI.AIState.catching;
	}

	/// <summary>
	/// Wall-like normals are between 45 and 135 degrees from up, and floor-like normals are within
	/// 45 degrees. A normal past 135 degrees matches neither test.
	/// </summary>
	public virtual bool IsSmashed(Vector3 normal)
	{
		return Vector3.Angle(normal, Vector3.up) > 45f && Vector3.Angle(normal, Vector3.up) < 135f;
	}

	public virtual bool IsLanded(Vector3 normal)
	{
		return Vector3.Angle(normal, Vector3.up) <= 45f;
	}

	public virtual bool IsCargo()
	{
		return this.state == FoxAI.AIState.cargo;
	}

	/// <summary>
	/// Intentionally empty override; behaviour is driven by Update and the event handlers.
	/// </summary>
	public override void Main()
	{
	}
}
