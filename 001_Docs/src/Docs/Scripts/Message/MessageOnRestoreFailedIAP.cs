/*
 * Constructing it sends it on "ui" to _OnRestoreFailedIAP handlers.
 */
using UnityEngine;

public class MessageOnRestoreFailedIAP : Message {
	public MessageOnRestoreFailedIAP() {
		InitMessage("ui");
	}
}
