/*
 * Sends factor and isFixed on "ui" to _SetStateJoystick handlers.
 */
using UnityEngine;

public class MessageSetStateJoystick : Message {
	public Vector2 factor;
	public bool isFixed;
	
	public MessageSetStateJoystick(Vector2 factor, bool isFixed) {
		this.factor = factor;
		this.isFixed = isFixed;
		InitMessage("ui");
	}
}
