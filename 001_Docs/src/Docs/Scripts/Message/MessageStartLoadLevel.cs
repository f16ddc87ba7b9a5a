/*
 * Sends the level string on "level" to _StartLoadLevel handlers.
 */
using UnityEngine;

public class MessageStartLoadLevel : Message {
	public string level;
	
	public MessageStartLoadLevel(string level) {
		this.level = level;
		InitMessage("level");
	}
}
