/*
 * Constructing it sends it on "physics" to _OnShakeCamera handlers.
 */
using UnityEngine;

public class MessageOnShakeCamera : Message {
	public MessageOnShakeCamera() {
		InitMessage("physics");
	}
}
