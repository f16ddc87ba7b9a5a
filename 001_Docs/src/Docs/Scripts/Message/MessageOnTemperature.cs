/*
 * Carries one temperature value, initialised with the same "hunt" label as the other messages.
 */
using UnityEngine;

public class MessageOnTemperature : Message {
	public float temperature;
	public MessageOnTemperature(float temp) {
		temperature = temp;
		InitMessage("hunt");
	}
}
