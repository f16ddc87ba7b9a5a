/*
 * Carries a position and a score; both are value types, so the message holds its own copies.
 */
using UnityEngine;

public class MessageOnScore : Message {
	public Vector3 pos;
	public float score;
	public MessageOnScore(Vector3 p, float s) {
		pos = p;
		score = s;
		InitMessage("hunt");
	}
}
