/*
 * Sends item on "ui" to _BuyIAP handlers when constructed.
 */
using UnityEngine;

public class MessageBuyIAP : Message {
	public string item;
	
	public MessageBuyIAP(string item) {
		this.item = item;
		InitMessage("ui");
	}
}
