/*
 * Constructing it sends it on "ui" to _OnRestoreSuccessIAP handlers.
 */
using UnityEngine;

public class MessageOnRestoreSuccessIAP : Message {
	public MessageOnRestoreSuccessIAP() {
		InitMessage("ui");
	}
}
