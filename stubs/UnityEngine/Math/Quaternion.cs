// Stand-in for UnityEngine.Quaternion (Unity engine, not available here): rotation value type computed as Unity defines it
// (Euler angles in degrees applied in Z, X, Y order; eulerAngles in 0..360).
using System;
using System.Globalization;

namespace UnityEngine
{
	public struct Quaternion : IEquatable<Quaternion>
	{
		public const float kEpsilon = 0.000001F;

		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }

		public static Quaternion identity { get { return new Quaternion(0F, 0F, 0F, 1F); } }

		public Vector3 eulerAngles
		{
			get { return MakePositive(ToEulerRad(this) * Mathf.Rad2Deg); }
			set { this = Euler(value); }
		}

		public static Quaternion Euler(float x, float y, float z)
		{
			float hx = x * Mathf.Deg2Rad * 0.5F, hy = y * Mathf.Deg2Rad * 0.5F, hz = z * Mathf.Deg2Rad * 0.5F;
			float cX = (float)Math.Cos(hx), sX = (float)Math.Sin(hx);
			float cY = (float)Math.Cos(hy), sY = (float)Math.Sin(hy);
			float cZ = (float)Math.Cos(hz), sZ = (float)Math.Sin(hz);
			// = AngleAxis(y, up) * AngleAxis(x, right) * AngleAxis(z, forward)
			return new Quaternion(
				sX * cY * cZ + cX * sY * sZ,
				cX * sY * cZ - sX * cY * sZ,
				cX * cY * sZ - sX * sY * cZ,
				cX * cY * cZ + sX * sY * sZ);
		}

		public static Quaternion Euler(Vector3 euler) { return Euler(euler.x, euler.y, euler.z); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag < Vector3.kEpsilon)
				return identity;
			axis /= mag;
			float half = angle * Mathf.Deg2Rad * 0.5F;
			float s = (float)Math.Sin(half);
			return new Quaternion(axis.x * s, axis.y * s, axis.z * s, (float)Math.Cos(half));
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			float fromMag = fromDirection.magnitude, toMag = toDirection.magnitude;
			if (fromMag < Vector3.kEpsilon || toMag < Vector3.kEpsilon)
				return identity;
			return FromMatrix(FromToMatrix(fromDirection / fromMag, toDirection / toMag));
		}

		public static Quaternion LookRotation(Vector3 forward)
		{
			return LookRotation(forward, Vector3.up);
		}

		// Rotation whose forward (z) axis is 'forward' and whose up (y) axis is as close to 'upwards' as possible.
		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float mag = forward.magnitude;
			// A zero or near-zero forward vector silently gives identity in this stub. Unity also
			// returns identity but logs "Look rotation viewing vector is zero".
			if (mag < Vector3.kEpsilon)
				return identity;
			Vector3 zAxis = forward / mag;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			float xMag = xAxis.magnitude;
			if (xMag < Vector3.kEpsilon)
				return FromMatrix(FromToMatrix(Vector3.forward, zAxis));
			xAxis /= xMag;
			Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
			float[,] m = {
				{ xAxis.x, yAxis.x, zAxis.x },
				{ xAxis.y, yAxis.y, zAxis.y },
				{ xAxis.z, yAxis.z, zAxis.z } };
			return FromMatrix(m);
		}

		public static Quaternion Inverse(Quaternion rotation)
		{
			float sq = Dot(rotation, rotation);
			if (sq < kEpsilon)
				return identity;
			return new Quaternion(-rotation.x / sq, -rotation.y / sq, -rotation.z / sq, rotation.w / sq);
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		// Angle in degrees between two rotations.
		public static float Angle(Quaternion a, Quaternion b)
		{
			float dot = Mathf.Min(Mathf.Abs(Dot(a, b)), 1.0F);
			return IsEqualUsingDot(dot) ? 0.0F : (float)Math.Acos(dot) * 2.0F * Mathf.Rad2Deg;
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) { return LerpUnclamped(a, b, Mathf.Clamp01(t)); }

		public static Quaternion Slerp(Quaternion a, Quaternion b, float t)
		{
			t = Mathf.Clamp01(t);
			float dot = Dot(a, b);
			// more than 90 degrees apart: take the other (shorter) way
			if (dot < 0.0F)
			{
				dot = -dot;
				b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
			}
			if (dot < 0.95F)
			{
				float angle = (float)Math.Acos(dot);
				float sinadiv = 1.0F / (float)Math.Sin(angle);
				float sinat = (float)Math.Sin(angle * t);
				float sinaomt = (float)Math.Sin(angle * (1.0F - t));
				return new Quaternion(
					(a.x * sinaomt + b.x * sinat) * sinadiv,
					(a.y * sinaomt + b.y * sinat) * sinadiv,
					(a.z * sinaomt + b.z * sinat) * sinadiv,
					(a.w * sinaomt + b.w * sinat) * sinadiv);
			}
			// small angle: normalized linear interpolation
			return LerpUnclamped(a, b, t);
		}

		static Quaternion LerpUnclamped(Quaternion a, Quaternion b, float t)
		{
			Quaternion q;
			if (Dot(a, b) < 0.0F)
				q = new Quaternion(a.x + t * (-b.x - a.x), a.y + t * (-b.y - a.y), a.z + t * (-b.z - a.z), a.w + t * (-b.w - a.w));
			else
				q = new Quaternion(a.x + t * (b.x - a.x), a.y + t * (b.y - a.y), a.z + t * (b.z - a.z), a.w + t * (b.w - a.w));
			return Normalize(q);
		}

		static Quaternion Normalize(Quaternion q)
		{
			float mag = (float)Math.Sqrt(Dot(q, q));
			if (mag < Mathf.Epsilon)
				return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		// Rotates the point by the rotation.
		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x = rotation.x * 2F;
			float y = rotation.y * 2F;
			float z = rotation.z * 2F;
			float xx = rotation.x * x;
			float yy = rotation.y * y;
			float zz = rotation.z * z;
			float xy = rotation.x * y;
			float xz = rotation.x * z;
			float yz = rotation.y * z;
			float wx = rotation.w * x;
			float wy = rotation.w * y;
			float wz = rotation.w * z;

			Vector3 res;
			res.x = (1F - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
			res.y = (xy + wz) * point.x + (1F - (xx + zz)) * point.y + (yz - wx) * point.z;
			res.z = (xz - wy) * point.x + (yz + wx) * point.y + (1F - (xx + yy)) * point.z;
			return res;
		}

		static bool IsEqualUsingDot(float dot) { return dot > 1.0F - kEpsilon; }

		// Unity: the same rotation when the dot product is within 1e-6 of 1 (q and -q are not equal).
		public static bool operator ==(Quaternion lhs, Quaternion rhs) { return IsEqualUsingDot(Dot(lhs, rhs)); }
		public static bool operator !=(Quaternion lhs, Quaternion rhs) { return !(lhs == rhs); }

		public bool Equals(Quaternion other) { return x.Equals(other.x) && y.Equals(other.y) && z.Equals(other.z) && w.Equals(other.w); }
		public override bool Equals(object other) { return other is Quaternion && Equals((Quaternion)other); }
		public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1}, {3:F1})", x + 0F, y + 0F, z + 0F, w + 0F);
		}

		// Rotation matrix (m[row, col], column vectors) to Euler radians, Unity's Z-X-Y decomposition.
		static Vector3 ToEulerRad(Quaternion q)
		{
			float[,] m = ToMatrix(q);
			Vector3 v;
			if (m[1, 2] < 0.999F)
			{
				if (m[1, 2] > -0.999F)
				{
					v.x = (float)Math.Asin(-m[1, 2]);
					v.y = (float)Math.Atan2(m[0, 2], m[2, 2]);
					v.z = (float)Math.Atan2(m[1, 0], m[1, 1]);
				}
				else
				{
					v.x = Mathf.PI * 0.5F;
					v.y = (float)Math.Atan2(m[0, 1], m[0, 0]);
					v.z = 0.0F;
				}
			}
			else
			{
				v.x = -Mathf.PI * 0.5F;
				v.y = (float)Math.Atan2(-m[0, 1], m[0, 0]);
				v.z = 0.0F;
			}
			return v;
		}

		static Vector3 MakePositive(Vector3 euler)
		{
			float negativeFlip = -0.0001F * Mathf.Rad2Deg;
			float positiveFlip = 360.0F + negativeFlip;
			if (euler.x < negativeFlip) euler.x += 360.0F; else if (euler.x > positiveFlip) euler.x -= 360.0F;
			if (euler.y < negativeFlip) euler.y += 360.0F; else if (euler.y > positiveFlip) euler.y -= 360.0F;
			if (euler.z < negativeFlip) euler.z += 360.0F; else if (euler.z > positiveFlip) euler.z -= 360.0F;
			return euler;
		}

		static float[,] ToMatrix(Quaternion q)
		{
			float x = q.x * 2F, y = q.y * 2F, z = q.z * 2F;
			float xx = q.x * x, yy = q.y * y, zz = q.z * z;
			float xy = q.x * y, xz = q.x * z, yz = q.y * z;
			float wx = q.w * x, wy = q.w * y, wz = q.w * z;
			return new float[,] {
				{ 1F - (yy + zz), xy - wz, xz + wy },
				{ xy + wz, 1F - (xx + zz), yz - wx },
				{ xz - wy, yz + wx, 1F - (xx + yy) } };
		}

		// Ken Shoemake's matrix to quaternion, as Unity does it.
		static Quaternion FromMatrix(float[,] m)
		{
			float[] q = new float[3];
			float qw;
			float trace = m[0, 0] + m[1, 1] + m[2, 2];
			if (trace > 0.0F)
			{
				float root = (float)Math.Sqrt(trace + 1.0F);
				qw = 0.5F * root;
				root = 0.5F / root;
				q[0] = (m[2, 1] - m[1, 2]) * root;
				q[1] = (m[0, 2] - m[2, 0]) * root;
				q[2] = (m[1, 0] - m[0, 1]) * root;
			}
			else
			{
				int[] next = { 1, 2, 0 };
				int i = 0;
				if (m[1, 1] > m[0, 0]) i = 1;
				if (m[2, 2] > m[i, i]) i = 2;
				int j = next[i];
				int k = next[j];
				float root = (float)Math.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1.0F);
				q[i] = 0.5F * root;
				root = 0.5F / root;
				qw = (m[k, j] - m[j, k]) * root;
				q[j] = (m[j, i] + m[i, j]) * root;
				q[k] = (m[k, i] + m[i, k]) * root;
			}
			return Normalize(new Quaternion(q[0], q[1], q[2], qw));
		}

		// Möller & Hughes "Efficiently building a matrix to rotate one vector to another" (unit vectors).
		static float[,] FromToMatrix(Vector3 from, Vector3 to)
		{
			float[,] mtx = new float[3, 3];
			Vector3 v = Vector3.Cross(from, to);
			float e = Vector3.Dot(from, to);
			float f = e < 0 ? -e : e;
			if (f > 1.0F - kEpsilon) // almost parallel
			{
				float[] fr = { from.x, from.y, from.z };
				float[] t = { to.x, to.y, to.z };
				float[] x = { Math.Abs(from.x), Math.Abs(from.y), Math.Abs(from.z) };
				if (x[0] < x[1])
				{
					if (x[0] < x[2]) { x[0] = 1; x[1] = x[2] = 0; }
					else { x[2] = 1; x[0] = x[1] = 0; }
				}
				else
				{
					if (x[1] < x[2]) { x[1] = 1; x[0] = x[2] = 0; }
					else { x[2] = 1; x[0] = x[1] = 0; }
				}
				float[] u = new float[3], w = new float[3];
				for (int i = 0; i < 3; i++) { u[i] = x[i] - fr[i]; w[i] = x[i] - t[i]; }
				float uu = u[0] * u[0] + u[1] * u[1] + u[2] * u[2];
				float ww = w[0] * w[0] + w[1] * w[1] + w[2] * w[2];
				float uw = u[0] * w[0] + u[1] * w[1] + u[2] * w[2];
				float c1 = 2.0F / uu, c2 = 2.0F / ww, c3 = c1 * c2 * uw;
				for (int i = 0; i < 3; i++)
				{
					for (int j = 0; j < 3; j++)
						mtx[i, j] = -c1 * u[i] * u[j] - c2 * w[i] * w[j] + c3 * w[i] * u[j];
					mtx[i, i] += 1.0F;
				}
			}
			else
			{
				float h = 1.0F / (1.0F + e);
				float hvx = h * v.x, hvz = h * v.z, hvxy = hvx * v.y, hvxz = hvx * v.z, hvyz = hvz * v.y;
				mtx[0, 0] = e + hvx * v.x;
				mtx[0, 1] = hvxy - v.z;
				mtx[0, 2] = hvxz + v.y;
				mtx[1, 0] = hvxy + v.z;
				mtx[1, 1] = e + h * v.y * v.y;
				mtx[1, 2] = hvyz - v.x;
				mtx[2, 0] = hvxz - v.y;
				mtx[2, 1] = hvyz + v.x;
				mtx[2, 2] = e + hvz * v.z;
			}
			return mtx;
		}
	}
}
