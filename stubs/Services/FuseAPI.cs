// Stand-in for FuseAPI (Fuse Powered / FuseBoxx SDK, not available here): a session starts at once
// (SessionStartReceived), the server game config is empty, and no ad is ever available, so ShowAd shows nothing.
using System;
using System.Collections.Generic;

public static class FuseAPI
{
	public static event Action SessionStartReceived;
	public static event Action<int, int> AdAvailabilityResponse;
	public static event Action AdDisplayed;
	public static event Action AdWillClose;

	public static void StartSession(string gameId)
	{
		if (SessionStartReceived != null) SessionStartReceived();
	}

	public static Dictionary<string, string> GetGameConfig()
	{
		return new Dictionary<string, string>();
	}

	// Answers (isAdAvailable = 0, hasError = 0).
	public static void CheckAdAvailable()
	{
		if (AdAvailabilityResponse != null) AdAvailabilityResponse(0, 0);
	}

	public static void ShowAd()
	{
	}
}
