/*
 * Constructing it sends source, force, position and radius on "physics" to _OnCreateShockWave
 * handlers before the constructor returns.
 */
using UnityEngine;

public class MessageOnCreateShockWave : Message {
	public GameObject source;
	public float force;
	public Vector3 position;
	public float radius;
	
	public MessageOnCreateShockWave(GameObject source, float force, Vector3 position, float radius) {
		this.source = source;
		this.force = force;
		this.position = position;
		this.radius = radius;
		InitMessage("physics");
	}
}
