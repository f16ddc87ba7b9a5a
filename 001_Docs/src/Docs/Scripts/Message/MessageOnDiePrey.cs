/*
 * Sends on "hunt" to _OnDiePrey; prey is still null when delivered.
 */
using UnityEngine;

public class MessageOnDiePrey : Message {
	public GameObject prey;
	
	public MessageOnDiePrey() {
		InitMessage("hunt");
	}
}
