/*
 * Constructing it sends sender and reciever on "physics" to _OnRam handlers.
 */
using UnityEngine;

public class MessageOnRam : Message {
	public GameObject sender;
	public GameObject reciever;
	
	public MessageOnRam(GameObject sender, GameObject reciever) {
		this.sender = sender;
		this.reciever = reciever;
		InitMessage("physics");
	}
}
