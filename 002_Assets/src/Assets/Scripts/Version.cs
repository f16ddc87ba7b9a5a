using UnityEngine;

// A dotted version number such as "5.0.0", compared part by part (missing parts count as 0).
public class Version
{
	readonly int[] _parts;

	public Version(string version)
	{
		string[] parts = (version ?? string.Empty).Split('.');
		_parts = new int[parts.Length];
		for (int i = 0; i < parts.Length; i++)
			int.TryParse(parts[i], out _parts[i]);
	}

	// The version of the device's operating system, the first dotted number in SystemInfo.operatingSystem
	// ("iPhone OS 6.1.4" -> 6.1.4, "Android OS 4.4.2 / API-19" -> 4.4.2); 0 when it has none.
	public static Version GetCurrentOS()
	{
		string os = SystemInfo.operatingSystem ?? string.Empty;
		int start = 0;
		while (start < os.Length && !char.IsDigit(os[start])) start++;
		int end = start;
		while (end < os.Length && (char.IsDigit(os[end]) || (os[end] == '.' && end + 1 < os.Length && char.IsDigit(os[end + 1])))) end++;
		return new Version(end > start ? os.Substring(start, end - start) : "0");
	}

	public static int Compare(Version a, Version b)
	{
		int count = Mathf.Max(a._parts.Length, b._parts.Length);
		for (int i = 0; i < count; i++)
		{
			int x = i < a._parts.Length ? a._parts[i] : 0;
			int y = i < b._parts.Length ? b._parts[i] : 0;
			if (x != y) return x < y ? -1 : 1;
		}
		return 0;
	}

	public static bool operator >=(Version a, Version b) { return Compare(a, b) >= 0; }
	public static bool operator <=(Version a, Version b) { return Compare(a, b) <= 0; }
}
