using UnityEngine;

// Which store build this is, told by its bundle id (the ids are in Labels), and the build's version.
public static class PluginTools
{
	// This build: the Google Play one (Labels.storeName), version 2.0.
	const string bundleIdentifier = Labels.bundleGoogleROW;
	const string bundleVersion = "2.0";

	public static string GetBundleIdentifier()
	{
		return bundleIdentifier;
	}

	public static string GetBundleVersion()
	{
		return bundleVersion;
	}

	// Game Center achievement and leaderboard ids start with the bundle id.
	public static string GetAchiPrefix()
	{
		return GetBundleIdentifier() + ".";
	}

	public static bool isTestApp { get { return Is(Labels.bundleTestId); } }
	public static bool isGoogleApp { get { return Is(Labels.bundleGoogleAJA, Labels.bundleGoogleROW); } }
	public static bool isAmazonApp { get { return Is(Labels.bundleAmazonAJA, Labels.bundleAmazonROW, Labels.bundleAmazonKidsAJA); } }
	public static bool isAmazonKidsApp { get { return Is(Labels.bundleAmazonKidsAJA); } }
	public static bool isSamsungApp { get { return Is(Labels.bundleSamsung); } }
	public static bool isGenericApp { get { return Is(Labels.bundleGeneric); } }
	public static bool isTouchTunesApp { get { return Is(Labels.bundleTouchTunes); } }
	// The studio's own builds (ids starting "ru.zenmenix.": the test and Touch Tunes builds).
	public static bool isLorneTixApp { get { return GetBundleIdentifier().StartsWith("ru.zenmenix."); } }

	static bool Is(params string[] ids)
	{
		return System.Array.IndexOf(ids, GetBundleIdentifier()) >= 0;
	}
}
