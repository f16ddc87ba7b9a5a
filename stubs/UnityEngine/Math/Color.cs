// Stand-in for UnityEngine.Color (Unity engine, not available here): RGBA colour with float components 0..1.
using System;
using System.Globalization;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Color, this stub has no == or != operators and no arithmetic operators, so
	/// only Equals, which compares exactly, is available.
	/// </summary>
	public struct Color : IEquatable<Color>
	{
		public float r;
		public float g;
		public float b;
		public float a;

		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; this.a = 1F; }

		public static Color red { get { return new Color(1F, 0F, 0F, 1F); } }
		public static Color green { get { return new Color(0F, 1F, 0F, 1F); } }
		public static Color blue { get { return new Color(0F, 0F, 1F, 1F); } }
		public static Color white { get { return new Color(1F, 1F, 1F, 1F); } }
		public static Color black { get { return new Color(0F, 0F, 0F, 1F); } }
		// Unity's yellow is (1, 235/255, 4/255, 1).
		public static Color yellow { get { return new Color(1F, 235F / 255F, 4F / 255F, 1F); } }
		public static Color magenta { get { return new Color(1F, 0F, 1F, 1F); } }
		public static Color gray { get { return new Color(.5F, .5F, .5F, 1F); } }
		public static Color clear { get { return new Color(0F, 0F, 0F, 0F); } }

		public static Color Lerp(Color a, Color b, float t)
		{
			t = Mathf.Clamp01(t);
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}

		public bool Equals(Color other) { return r.Equals(other.r) && g.Equals(other.g) && b.Equals(other.b) && a.Equals(other.a); }
		public override bool Equals(object other) { return other is Color && Equals((Color)other); }
		public override int GetHashCode() { return r.GetHashCode() ^ (g.GetHashCode() << 2) ^ (b.GetHashCode() >> 2) ^ (a.GetHashCode() >> 1); }

		public override string ToString()
		{
			return string.Format(CultureInfo.InvariantCulture, "RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a);
		}
	}
}
