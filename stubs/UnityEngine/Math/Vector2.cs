// Stand-in for UnityEngine.Vector2 (Unity engine, not available here): 2D vector value type computed as Unity defines it.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Vector2, this stub has no indexer, no * or / between two vectors, and no
	/// Scale, Min, Max, Reflect, Perpendicular, SignedAngle, ClampMagnitude or SmoothDamp.
	/// </summary>
	public struct Vector2 : IEquatable<Vector2>
	{
		public const float kEpsilon = 0.00001F;
		public const float kEpsilonNormalSqrt = 1e-15F;

		public float x;
		public float y;

		public Vector2(float x, float y) { this.x = x; this.y = y; }

		public static Vector2 zero { get { return new Vector2(0F, 0F); } }
		public static Vector2 one { get { return new Vector2(1F, 1F); } }
		public static Vector2 up { get { return new Vector2(0F, 1F); } }
		public static Vector2 down { get { return new Vector2(0F, -1F); } }
		public static Vector2 left { get { return new Vector2(-1F, 0F); } }
		public static Vector2 right { get { return new Vector2(1F, 0F); } }

		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }
		public float sqrMagnitude { get { return x * x + y * y; } }

		public Vector2 normalized
		{
			get
			{
				float mag = magnitude;
				return mag > kEpsilon ? this / mag : zero;
			}
		}

		public void Normalize() { this = normalized; }

		public static float Distance(Vector2 a, Vector2 b) { return (a - b).magnitude; }
		public static float Dot(Vector2 lhs, Vector2 rhs) { return lhs.x * rhs.x + lhs.y * rhs.y; }

		public static Vector2 Lerp(Vector2 a, Vector2 b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
		}

		public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
		{
			Vector2 toVector = target - current;
			float sqDist = toVector.sqrMagnitude;
			if (sqDist == 0F || (maxDistanceDelta >= 0F && sqDist <= maxDistanceDelta * maxDistanceDelta))
				return target;
			float dist = (float)Math.Sqrt(sqDist);
			return current + toVector / dist * maxDistanceDelta;
		}

		// Unsigned angle in degrees (0..180) between two vectors.
		public static float Angle(Vector2 from, Vector2 to)
		{
			float denominator = (float)Math.Sqrt(from.sqrMagnitude * to.sqrMagnitude);
			if (denominator < kEpsilonNormalSqrt)
				return 0F;
			float dot = Mathf.Clamp(Dot(from, to) / denominator, -1F, 1F);
			return (float)Math.Acos(dot) * Mathf.Rad2Deg;
		}

		public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
		public static Vector2 operator -(Vector2 a, Vector2 b) { return new Vector2(a.x - b.x, a.y - b.y); }
		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator *(float d, Vector2 a) { return new Vector2(a.x * d, a.y * d); }
		public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }

		// Unity: equal when closer than 1e-5.
		public static bool operator ==(Vector2 lhs, Vector2 rhs)
		{
			float diff_x = lhs.x - rhs.x;
			float diff_y = lhs.y - rhs.y;
			return diff_x * diff_x + diff_y * diff_y < kEpsilon * kEpsilon;
		}

		public static bool operator !=(Vector2 lhs, Vector2 rhs) { return !(lhs == rhs); }

		public bool Equals(Vector2 other) { return x.Equals(other.x) && y.Equals(other.y); }
		public override bool Equals(object other) { return other is Vector2 && Equals((Vector2)other); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1})", x + 0F, y + 0F);
		}
	}
}
