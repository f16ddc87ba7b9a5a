/*
 * Sends state on "ui" to _ChangeMenu handlers when constructed.
 */
using UnityEngine;

public class MessageChangeMenu : Message {
	public string state;
	
	public MessageChangeMenu(string state) {
		this.state = state;
		InitMessage("ui");
	}
}
