/*
 * Sends body, head and the sound clips on "ui" to _OnTutorial handlers.
 */
using UnityEngine;

public class MessageOnTutorial : Message {
	public string body;
	public string head;
	public AudioClip[] sound;
	
	public MessageOnTutorial(string body, string head, AudioClip[] sound) {
		this.body = body;
		this.head = head;
		this.sound = sound;
		InitMessage("ui");
	}
}
