/*
 * Constructing it sends it on "ui" to _ChangeOption handlers.
 */
using UnityEngine;

public class MessageChangeOption : Message {
	public MessageChangeOption() {
		InitMessage("ui");
	}
}
