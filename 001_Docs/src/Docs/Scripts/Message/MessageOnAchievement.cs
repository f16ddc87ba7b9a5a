/*
 * Constructing it sends the head, body, ico and soundType strings on "ui" to _OnAchievement
 * handlers.
 */
using UnityEngine;

public class MessageOnAchievement : Message {
	public string head;
	public string body;
	public string ico;
	public string soundType;
	
	public MessageOnAchievement(string head, string body, string ico, string soundType) {
		this.head = head;
		this.body = body;
		this.ico = ico;
		this.soundType = soundType;
		InitMessage("ui");
	}
}
