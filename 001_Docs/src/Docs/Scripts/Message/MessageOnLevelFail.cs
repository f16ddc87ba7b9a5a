/*
 * Sends the reason string on "level" to _OnLevelFail handlers.
 */
using UnityEngine;

public class MessageOnLevelFail : Message {
	public string reason;
	
	public MessageOnLevelFail(string reason) {
		this.reason = reason;
		InitMessage("level");
	}
}
