/*
 * Constructing it sends it on "level" to _OnLevelSuccess handlers.
 */
using UnityEngine;

public class MessageOnLevelSuccess : Message {
	public MessageOnLevelSuccess() {
		InitMessage("level");
	}
}
