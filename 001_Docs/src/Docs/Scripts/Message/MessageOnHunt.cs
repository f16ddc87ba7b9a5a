/*
 * Carries a prey object and optionally its hunter; the one-argument constructor leaves hunter
 * null.
 */
using UnityEngine;

public class MessageOnHunt : Message {
	public GameObject prey, hunter;
	public MessageOnHunt (GameObject p) {
		prey = p;
		InitMessage("hunt");
	}
	
	public MessageOnHunt (GameObject p, GameObject h) {
		prey = p;
		hunter = h;
		InitMessage("hunt");
	}
}
