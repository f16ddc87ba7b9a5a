/*
 * Constructing it sends the given achievement list, not a copy, on "ui" to _OnAchievementsLoaded.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageOnAchievementsLoaded : Message {
	public List<GameCenterAchievement> achievements;
	
	public MessageOnAchievementsLoaded(List<GameCenterAchievement> achievements) {
		this.achievements = achievements;
		InitMessage("ui");
	}
}
