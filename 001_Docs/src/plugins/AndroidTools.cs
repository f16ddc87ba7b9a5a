using UnityEngine;

// Android tools of the game's Java side (ru.zenmenix.AndroidTools).
public static class AndroidTools
{
	static AndroidJavaObject plugin;

	// Opens Android's share menu with `text`.
	public static void Share(string text)
	{
		// The Java instance is fetched on the first Share and kept. While it stays null, the text
		// is only logged.
		if (plugin == null)
			using (AndroidJavaClass pluginClass = new AndroidJavaClass("ru.zenmenix.AndroidTools"))
				plugin = pluginClass.CallStatic<AndroidJavaObject>("getInstance");
		if (plugin == null)
		{
			Debug.Log("[AndroidTools] no Android side, nothing shared: " + text);
			return;
		}
		plugin.Call("share", text);
	}
}
