/*
 * Constructing it sends it on "ui" to _OnPickupBtnClick handlers.
 */
using UnityEngine;

public class MessageOnPickupBtnClick : Message {
	public MessageOnPickupBtnClick() {
		InitMessage("ui");
	}
}
