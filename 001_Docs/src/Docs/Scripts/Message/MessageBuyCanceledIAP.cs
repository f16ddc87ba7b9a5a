/*
 * Constructing it sends it on "ui" to _BuyCanceledIAP handlers.
 */
using UnityEngine;

public class MessageBuyCanceledIAP : Message {
	public MessageBuyCanceledIAP() {
		InitMessage("ui");
	}
}
