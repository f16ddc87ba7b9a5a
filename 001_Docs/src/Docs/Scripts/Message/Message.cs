/*
 * Base message: InitMessage records the channel and sends it through Messenger.
 */
using UnityEngine;

public class Message {
	public string channel;
	
	protected void InitMessage(string channel) {
		this.channel = channel;
		Messenger.instance.Send(channel, this);
	}
}
