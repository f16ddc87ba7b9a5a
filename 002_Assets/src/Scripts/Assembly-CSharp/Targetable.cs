/*
 * Shows a selection highlight on a sprite object when it is selected and removes it when another
 * item is selected or when it gets caught. Awake caches the components that the handlers later
 * rely on. The catch and drop handlers keep the caught flag. That flag decides whether hiding the
 * highlight animates out or resets at once. Highlight state lives in the spawned pooled effect and
 * the targeted flag until ResetTargetProps clears them.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Targetable")]

[Serializable]
public class Targetable : MonoBehaviour {
	public virtual void Awake() {
		thisGameObject = gameObject;
		thisTransform = transform;
		sprite = GetComponent<PackedSprite>();
	}

	public virtual void Start() {
		Messenger.instance.Listen("hunt", thisGameObject);
	}

	public virtual void _OnCatchPrey(MessageOnCatchPrey msg) {
		if(thisGameObject != msg.prey) return;
		
		// With isCatched set, the hide below takes the immediate reset path and skips the unfocus
		// animation.
		isCatched = true;
		ProduceTargetSfx(false);
	}
	
	public virtual void _OnDropPrey(MessageOnDropPrey msg) {
		if(thisGameObject != msg.prey) return;
		
		isCatched = false;
	}
	
	public virtual void _OnItemSelect(MessageOnItemSelect msg) {
		if(msg.item != thisGameObject) {
			ProduceTargetSfx(false);
		}
		else {
			// Reselecting an item that is already targeted does not spawn a second effect.
			if(isTargeted) return;
			
			ProduceTargetSfx(true);
		}
	}
	protected virtual void ProduceTargetSfx(bool show) {
		const bool SHOW = true;
        const bool HIDE = false;
		
		if(show == SHOW) {
			if(!targetSelectionSfx && sprite.GetAnim("states_hl") != null) {
				sprite.PlayAnim("states_hl");
			}
			else if(targetSelectionSfx){
				// The spawned effect copies this object's scale and is parented to it, then offset
				// one unit along negative local z.
				selectionTransform = PathologicalGames.PoolManager.Pools["Particles"].Spawn(targetSelectionSfx);
				if(selectionTransform != null) {
					selectionTransform.localScale = thisTransform.localScale;
					selectionTransform.parent = thisTransform;
					selectionTransform.localPosition = new Vector3(0, 0, -1);
					
					selectionSprite = selectionTransform.GetComponent<PackedSprite>();
					selectionSprite.PlayAnim("focus");
				}
			}
			// This flag becomes true even when neither branch above produced a visible highlight.
			isTargeted = show;
		}
		else if(show == HIDE) {
			if(selectionTransform != null && isCatched == true) {
				ResetTargetProps();
			}
			else if(selectionTransform != null && isCatched == false) {
				// If the object is not caught, the effect plays unfocus and is released only when
				// that animation completes. The release runs through the complete delegate that
				// ResetTargetProps later clears.
				selectionSprite.PlayAnim("unfocus");
				selectionSprite.SetAnimCompleteDelegate(delegate {
					ResetTargetProps();
				});
			}
			else if(!targetSelectionSfx && sprite.GetAnim("states") != null) {
				sprite.PlayAnim("states");
				ResetTargetProps();
			}
		}
	}
	
	protected virtual void ResetTargetProps() {
		if(selectionTransform) {
			// The effect goes back to the pool and loses its parent. Clearing the delegate keeps a
			// later animation completion from calling back into this object.
			PathologicalGames.PoolManager.Pools["Particles"].Despawn(selectionTransform);
			selectionTransform.parent = null;
			selectionTransform = null;
		}
		if(selectionSprite) {
			selectionSprite.SetAnimCompleteDelegate(null);
			selectionSprite = null;
		}
		isTargeted = false;
	}
	
	// declarations
	public Transform targetSelectionSfx; // particle for target

	GameObject thisGameObject;
	Transform thisTransform;
	PackedSprite sprite;
	
	Transform selectionTransform;
	PackedSprite selectionSprite;
	
	bool isTargeted;
	bool isCatched;
}
