/*
 * Constructing it sends it on "ui" to _OnRestoreIAP handlers.
 */
using UnityEngine;

public class MessageOnRestoreIAP : Message {
	public MessageOnRestoreIAP() {
		InitMessage("ui");
	}
}
