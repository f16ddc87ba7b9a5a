/*
 * Constructing it sends it on "level" to _OnCompleteLoadLevel handlers.
 */
using UnityEngine;

public class MessageOnCompleteLoadLevel : Message {
	public MessageOnCompleteLoadLevel() {
		InitMessage("level");
	}
}
