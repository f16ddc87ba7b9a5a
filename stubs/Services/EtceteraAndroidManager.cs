// Stand-in for EtceteraAndroidManager (prime31 Etcetera plug-in, Android native side not available here): the event
// raised when the player presses a button of a native alert; EtceteraAndroid raises it with the button's text.
using System;

public static class EtceteraAndroidManager
{
	public static event Action<string> alertButtonClickedEvent;

	public static void RaiseAlertButtonClicked(string text)
	{
		if (alertButtonClickedEvent != null) alertButtonClickedEvent(text);
	}
}
