// Stand-in for UnityEngine.LayerMask (Unity engine, not available here): layer bit mask and the project's named layers.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		// Unity's built-in layers and the layers the project's scenes define (Tags and Layers settings).
		static readonly Dictionary<string, int> s_Layers = new Dictionary<string, int> {
			{ "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 },
			{ "Physics", 8 }, { "Bounds", 9 }, { "Preys", 10 }, { "UnderwaterBound", 11 }, { "IntangibleItem", 12 },
			{ "Fox", 13 }, { "Parallax", 14 }, { "ParallaxHorizontal", 15 }, { "ParallaxVertical", 16 } };

		int m_Mask;

		public int value { get { return m_Mask; } set { m_Mask = value; } }

		public static implicit operator int(LayerMask mask) { return mask.m_Mask; }
		public static implicit operator LayerMask(int intVal) { LayerMask mask; mask.m_Mask = intVal; return mask; }

		// -1 for an unknown name.
		public static int NameToLayer(string layerName)
		{
			int layer;
			return layerName != null && s_Layers.TryGetValue(layerName, out layer) ? layer : -1;
		}

		// "" for an unnamed layer.
		public static string LayerToName(int layer)
		{
			foreach (KeyValuePair<string, int> pair in s_Layers)
				if (pair.Value == layer)
					return pair.Key;
			return "";
		}
	}
}
