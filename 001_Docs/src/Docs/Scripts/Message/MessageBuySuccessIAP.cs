/*
 * Constructing it sends item and performRestore on "ui" to _BuySuccessIAP handlers.
 */
using UnityEngine;

public class MessageBuySuccessIAP : Message {
	public string item;
	public bool performRestore;
	
	public MessageBuySuccessIAP(string item, bool performRestore) {
		this.item = item;
		this.performRestore = performRestore;
		InitMessage("ui");
	}
}
