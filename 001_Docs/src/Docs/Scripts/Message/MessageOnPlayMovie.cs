/*
 * Constructing it sends it on "level" to _OnPlayMovie handlers.
 */
using UnityEngine;

public class MessageOnPlayMovie : Message {
	public MessageOnPlayMovie() {
		InitMessage("level");
	}
}
