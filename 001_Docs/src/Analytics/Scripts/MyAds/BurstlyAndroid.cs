/*
 * Forwards banner and interstitial ad calls from Unity to a Java singleton through JNI. Init must
 * run first; until it caches the instance, every other method returns without doing anything.
 */
using UnityEngine;


public class BurstlyAndroid
{
	/// <summary>
	/// This is the shared instance that every method checks, and it stays null until Init succeeds.
	/// </summary>
	static AndroidJavaObject plugin;


	public static void Init()
	{
		if(plugin != null) {
			return;
		}

		using(AndroidJavaClass pluginClass = new AndroidJavaClass("ru.zenmenix.burstly.BurstlyPlugin")) {
			plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
		}
	}


	public static void CreateBanner(
		string placementName,
		string pubId,
		string bannerId,
		int sessionLife,
		int placementCorner)
	{
		if(plugin == null) {
			return;
		}

		// The arguments are matched to the Java method by position and type, so their order must
		// stay as it is.
		object[] args = new object[]{ placementName, pubId, bannerId, sessionLife, placementCorner };
		plugin.Call("initBanner", args);
	}

	public static void CreateInterstitial(
		string placementName,
		string pubId,
		string bannerId)
	{
		if(plugin == null) {
			return;
		}

		object[] args = new object[]{ placementName, pubId, bannerId };
		plugin.Call("initInterstitial", args);
	}


	public static void SetBannerVisibility(string name, bool isVisible)
	{
		if(plugin == null) {
			return;
		}

		object[] args = new object[]{ name, isVisible };
		plugin.Call("setBannerVisibility", args);
	}

	public static void SetInterstitialVisibility(string name, bool isVisible)
	{
		if(plugin == null) {
			return;
		}

		object[] args = new object[]{ name, isVisible };
		plugin.Call("setInterstitialVisibility", args);
	}

	public static void Deinit()
	{
		if(plugin == null) {
			return;
		}

		// The plugin field is not cleared here, so a later Init keeps the old instance.
		plugin.Call("deinit");
	}
}
