/*
 * Carries a selected item and optionally a list of pickable items; the one-argument constructor
 * leaves the list null, and the list is stored by reference rather than copied.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageOnItemSelect : Message {
	public GameObject item;
	public List <GameObject> pickableItems;
	
	public MessageOnItemSelect(GameObject item) {
		this.item = item;
		InitMessage("hunt");
	}
	public MessageOnItemSelect(GameObject item, List <GameObject> pickableItems) {
		this.item = item;
		this.pickableItems = pickableItems;
		InitMessage("hunt");
	}
}
