/*
 * Constructing it sends it on "ui" to _BuyFailedIAP handlers.
 */
using UnityEngine;

public class MessageBuyFailedIAP : Message {
	public MessageBuyFailedIAP() {
		InitMessage("ui");
	}
}
