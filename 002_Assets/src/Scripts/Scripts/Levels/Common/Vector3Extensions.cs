using UnityEngine;

/// <summary>
/// Копия вектора с одной замененной координатой: v.SetX(1), v.SetZ(52).
/// </summary>
public static class Vector3Extensions {

	public static Vector3 SetX(this Vector3 v, float x){
		v.x = x;
		return v;
	}

	public static Vector3 SetZ(this Vector3 v, float z){
		v.z = z;
		return v;
	}
}
