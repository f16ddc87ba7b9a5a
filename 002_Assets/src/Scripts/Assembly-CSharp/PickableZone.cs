/*
 * Reports every collider that enters or leaves this zone, with no tag check. On item selection it
 * re-reports the item if it is already in the pickable list.
 */
using UnityEngine;
using System;

[AddComponentMenu("Black Fox/Game/Pickable Zone")]

[Serializable]
public class PickableZone : MonoBehaviour {
	public virtual void Awake() {
	}
	
	public virtual void Start() {
		Messenger.instance.Listen("hunt", this);
	}
	
	public virtual void OnTriggerEnter(Collider c) {
		var itemGameObject = c.gameObject;
		new MessageOnPickableZoneEnter(itemGameObject);
	}
	
	public virtual void OnTriggerExit(Collider c) {
		var itemGameObject = c.gameObject;
		new MessageOnPickableZoneExit(itemGameObject);
	}
	
	public virtual void _OnItemSelect(MessageOnItemSelect msg) {
		// A null list sends nothing.
		if(msg.pickableItems != null) {

			if(msg.pickableItems.Contains(msg.item))
				new MessageOnPickableZoneEnter(msg.item);
		}
	}
}
