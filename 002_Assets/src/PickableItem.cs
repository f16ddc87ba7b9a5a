/*
 * Lets a hunter carry and drop an object in response to messages on the "hunt" channel. On a catch
 * message naming this object it saves its parent, position, scale, name and trigger flag, turns it
 * into a kinematic trigger, disables its LevelObject and children, and parents it to the hunter at
 * center. On a drop message it restores those settings, keeps the carried x and y with the old z,
 * inherits part of the hunter's velocity, applies the throw, and ignores collisions with the
 * hunter for 0.15 seconds. Sprite depth switches between default, in-box and carried values.
 */
using UnityEngine;

[System.Serializable]
[AddComponentMenu("Black Fox/Game/Pickable Item")]
public class PickableItem : MonoBehaviour {
	
	/// <summary>
	/// Координаты смещения item у охотника при переноске
	/// </summary>
	public Vector3 center;
	
	/// <summary>
	/// Drop tuning: with useMassOnDrop, a positive fakeMassOnDrop divides the throw speed,
	/// otherwise the throw is an impulse scaled by the body's real mass.
	/// </summary>
	public bool ignoreCollisionOnDrop = true;
	public bool useMassOnDrop;
	public float fakeMassOnDrop;

	#region FIELD
	/// <summary>
	/// Режим, в который переключается предмет в object.name при переноске предмета
	/// </summary>
	private string internalName = "PickableItem";
	
	private GameObject thisGameObject;
	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	private Collider thisCollider;
	private LevelObject levelObject;
	private PackedSprite sprite;
	
	// data
	private Transform holder;			// хозяйский трансформ, его дочерним станет предмет
	private Transform prevHolder;		// прежний хозяйский трансформ
	private Collider holderCollider;	// коллайдер хозяйского трансформ
	private Vector3 originalPosition;	// сохраненная позиция предмета при абстрактном holder
	private Vector3 originalScale;		// сохраненный размер предмета при абстрактном holder
	private string originalName;		// сохраненное имя предмета при абстрактном holder
	private bool originalTrigger;		// сохраненная настройка триггера предмета при абстрактном holder

	/// <summary>
	/// Set only after a catch message that names this object, cleared after the matching drop.
	/// </summary>
	private bool isCatched;

	[System.Serializable]
	public class SpriteOffset {
		public float zDefault = -0.3f;
		public float zInside = 0.2f;
		public float zCargo = -0.3f;
	}
	private SpriteOffset offset;
	#endregion
	
	
	public virtual void Awake() {
		thisGameObject = gameObject;
		thisTransform = transform;
		thisRigidbody = rigidbody;
		thisCollider = collider;
		levelObject = GetComponent<LevelObject>();
		sprite = GetComponent<PackedSprite>();
		
		originalScale = thisTransform.localScale;
		
		offset = new SpriteOffset();
		// Sets the offset field directly at startup; later changes go through SetOffset.
		sprite.offset.z = offset.zDefault;
	}
	public virtual void Start() {
		Messenger.instance.Listen("hunt", thisGameObject);
	}
	public virtual void Update() {
		if (thisGameObject.tag == "Item") {
			// A resting, uncarried Item drops back to discrete collision; drop switches Items to
			// continuous, so continuous detection covers only the flight after a throw.
			if (!isCatched && thisRigidbody && thisRigidbody.IsSleeping()) {
				thisRigidbody.collisionDetectionMode = UnityEngine.CollisionDetectionMode.Discrete;
			}
		}
	}
	
	
	#region ESCAPE BOX
	public virtual void OnEscapeFromBox() {
		sprite.SetOffset(new Vector3(0, 0, offset.zDefault));
	}
	public virtual void OnEnterToBox() {
		sprite.SetOffset(new Vector3(0, 0, offset.zInside));
	}
	#endregion
	
	#region CATCH DROP PREY
	public virtual void _OnCatchPrey(MessageOnCatchPrey msg) {
		if(_ChangePreySettingsStart(msg)) {
			isCatched = true;
		}
	}
	public virtual void _OnDropPrey(MessageOnDropPrey msg) {
		if(_ChangePreySettingsEnd(msg)) {
			isCatched = false;
		}
	}
	// bool - подошло ли сообщение (может было предназначено другому объекту)
	private bool _ChangePreySettingsStart(MessageOnCatchPrey msg) {
		// Catch messages are broadcast, so any object other than the named prey returns false and
		// keeps its state.
		if (thisGameObject != msg.prey) return false;
		
		// Cancels a collision restore still pending from an earlier drop, which would otherwise
		// run mid-carry against the new holderCollider.
		CancelInvoke("LateDiscardIgnoreCollision");
		
		holder = msg.hunter.transform;
		prevHolder = thisTransform.parent;
		holderCollider = msg.hunter.collider;
		originalPosition = thisTransform.position;
		originalScale = thisTransform.localScale;
		originalName = thisGameObject.name;
		if (thisCollider) originalTrigger = thisCollider.isTrigger;
		
		// Captures the current depth so the drop restores whatever depth the sprite had when
		// caught.
		offset.zDefault = sprite.offset.z;
		
		thisGameObject.name = internalName;
		if (thisCollider) thisCollider.isTrigger = true;
		if (thisRigidbody) {
			thisRigidbody.isKinematic = true;
			if (thisGameObject.tag == "Item") thisRigidbody.collisionDetectionMode = UnityEngine.CollisionDetectionMode.Discrete;
		}
		if (levelObject) levelObject.enabled = false;
		
		sprite.SetOffset(new Vector3(0, 0, offset.zCargo));

		// Parenting comes before the local position and scale, so center is measured in the
		// hunter's space.
		thisTransform.parent = holder;
		thisTransform.localPosition = center;
		thisTransform.localScale = originalScale;
		ChildActivation(thisTransform, false);
		
		return true;
	}
	private bool _ChangePreySettingsEnd(MessageOnDropPrey msg) {
		if (thisGameObject != msg.prey) return false;

		thisTransform.parent = prevHolder;
		
		float originalZ = originalPosition.z;
				
		// Keeps the x and y the item reached while carried but restores the depth it had before
		// the catch.
		thisTransform.position = new Vector3(
						thisTransform.position.x,
						thisTransform.position.y,
						originalZ);
		thisTransform.localScale = originalScale;
		thisTransform.rotation = Quaternion.identity;

		sprite.SetOffset(new Vector3(0, 0, offset.zDefault));

		thisGameObject.name = originalName;
		if (thisCollider) thisCollider.isTrigger = originalTrigger;
		
		if (thisRigidbody) {
			thisRigidbody.isKinematic = false;
			// Starts from two thirds of the hunter's velocity; e.g. hunter (6, 3, 0) gives (4, 2,
			// 0) before the throw force.
			thisRigidbody.velocity = msg.hunter.rigidbody.velocity * 0.66f;
			
			if (thisGameObject.tag == "Item") thisRigidbody.collisionDetectionMode = UnityEngine.CollisionDetectionMode.Continuous;
		}
		if (levelObject) levelObject.enabled = true;
		
		ChildActivation(thisTransform, true);
		
		// Keeps the item from hitting the hunter right after release; LateDiscardIgnoreCollision
		// undoes this 0.15 seconds later.
		Physics.IgnoreCollision(thisCollider, holderCollider, true);
		if (msg.speed != Vector3.zero && thisRigidbody) {
			if (useMassOnDrop) {
				// E.g. speed (4, 2, 0) with fakeMassOnDrop 2 adds a velocity change of (2, 1, 0),
				// independent of the real mass.
				if (fakeMassOnDrop>0) thisRigidbody.AddForce(msg.speed / fakeMassOnDrop, ForceMode.VelocityChange);
				else thisRigidbody.AddForce(msg.speed, ForceMode.Impulse);
			}
			else { // VelocityChange
				thisRigidbody.AddForce(msg.speed, ForceMode.VelocityChange);
			}
			D.Log("Item was trown by fox with force: " + msg.speed);
		}
		Invoke("LateDiscardIgnoreCollision", 0.15f);
		
		return true;
	}
	protected virtual void LateDiscardIgnoreCollision() {
		// Either collider may be gone by the time this delayed call runs.
		if (thisCollider != null && holderCollider != null) {
			Physics.IgnoreCollision(thisCollider, holderCollider, false);
		}
	}
	#endregion

	#region UTILS
	/// <summary>
	/// Toggles only direct children; deeper descendants follow through their parents' active state.
	/// </summary>
	private void ChildActivation(Transform t, bool activate) {
		if (t.childCount > 0) {
			foreach (Transform child in t) {
				if (activate) child.gameObject.SetActive(true);
				else child.gameObject.SetActive(false);
			}
		}
	}
	#endregion
	
	public virtual void Main() {}
	
}
