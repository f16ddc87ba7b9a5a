/*
 * Sends normal and speed on "physics" to _OnPrick handlers.
 */
using UnityEngine;

public class MessageOnPrick : Message {
	public Vector3 normal;
	public float speed;
	
	public MessageOnPrick(Vector3 normal, float speed) {
		this.normal = normal;
		this.speed = speed;
		InitMessage("physics");
	}
}
