/*
 * Constructing it sends it on "level" to _OnStopMovie handlers.
 */
using UnityEngine;

public class MessageOnStopMovie : Message {
	public MessageOnStopMovie() {
		InitMessage("level");
	}
}
