[System.Serializable]
public enum BeeAIOpt
{
	None,
	HorizontalLineLeft,
	HorizontalLineRight,
	
	VerticalLineUp,
	VerticalLineDown,
	
	ToPoints, // close
	ToPointsCalibate, // not that close
	
	ToObject, // objects, player
	ToFox,
	
	MoveInSky = 9,
}
