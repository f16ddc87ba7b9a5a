/*
 * Carries a prey with an optional hunter and score; the shorter constructors set hunter to null
 * and score to 0, so receivers must handle both.
 */
using UnityEngine;

public class MessageOnScorePrey : Message {
	public GameObject prey, hunter;
	public float score;
	public MessageOnScorePrey(GameObject p) {
		prey = p;
		hunter = null;
		score = 0;
		InitMessage("hunt");
	}
	
	public MessageOnScorePrey(GameObject p, GameObject h) {
		prey = p;
		hunter = h;
		score = 0;
		InitMessage("hunt");
	}
	
	public MessageOnScorePrey(GameObject p, GameObject h, float s) {
		prey = p;
		hunter = h;
		score = s;
		InitMessage("hunt");
	}
}
