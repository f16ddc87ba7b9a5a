/*
 * Each method passes its arguments unchanged to the FlurryBindingAndroid method of the same name;
 * nothing is checked, stored or reordered here.
 */
using System.Collections.Generic;

// Flurry analytics for the game, handed on to the Android binding.
public static class FlurryPlugin
{
	public static void StartSession(string apiKey)
	{
		FlurryBindingAndroid.StartSession(apiKey);
	}

	public static void EndSession()
	{
		FlurryBindingAndroid.EndSession();
	}

	public static void SetCaptureUncaughtExceptions(bool isEnabled)
	{
		FlurryBindingAndroid.SetCaptureUncaughtExceptions(isEnabled);
	}

	public static void LogEvent(string eventName, bool isTimed)
	{
		FlurryBindingAndroid.LogEvent(eventName, isTimed);
	}

	/// <summary>
	/// The parameter dictionary is handed over as given, even when it is null or empty.
	/// </summary>
	public static void LogEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		FlurryBindingAndroid.LogEventWithParameters(eventName, parameters, isTimed);
	}
}
