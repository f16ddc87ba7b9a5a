/*
 * Static helpers for random chance rolls, for circle, sphere and view-sector range tests, and for
 * rotating vectors about an axis or a pivot point. Each method stands alone and keeps no state.
 */
using UnityEngine;
using System;

[Serializable]
public class Math {
	public static bool IsChanceGained(float chance) {
		// A chance above 1 clamps to 1, which always passes because the roll never exceeds 1.
		chance = Mathf.Clamp01(chance);
		
		return UnityEngine.Random.Range(0, 1f) <= chance;
	}
	
	/// <summary>
	/// The angle is the full width of the sector, so 90 accepts targets up to 45 degrees from the
	/// axis. Distances are compared squared, which avoids a square root.
	/// </summary>
	public static bool CheckSector(Vector3 origin, Vector3 target, float angle, float distance, Vector3 axis) {
		var diffVector = target - origin;

		return diffVector.sqrMagnitude <= distance*distance
			   && Vector3.Angle(diffVector, axis) <= angle*0.5f;
	}
	
	public static bool CheckCircle(Vector2 point, Vector2 center, float radius) {
		return (point - center).sqrMagnitude <= radius*radius;
	}
	
	public static bool CheckSphere(Vector3 point, Vector3 center, float radius) {
		return (point - center).sqrMagnitude <= radius*radius;
	}

	public static Vector3 RotateVector3(Vector3 vector, float angle, Vector3 axis) {
		return Quaternion.AngleAxis(angle, axis) * vector;
	}
	
	public static Vector3 RotateAroundPivot(Vector3 pivot, Vector3 vector, float angle, Vector3 axis) {
		return RotateVector3(vector - pivot, angle, axis) + pivot;
	}
}
