using UnityEngine;

// Native dialogs of the game: alerts, the progress dialog and the review prompt, through the prime31 Etcetera
// plug-in (EtceteraAndroid); an alert's answer comes back as EtceteraAndroidManager.alertButtonClickedEvent.
public class EtceteraPlugin : MonoBehaviour
{
	public static void ShowAlert(string title, string message, string button)
	{
		EtceteraAndroid.showAlert(title, message, button);
		// Only the message is logged, after the dialog call.
		D.Log("[Etcetera plugin] alert: " + message);
	}

	public static void ShowAlert(string title, string message, string positiveButton, string negativeButton)
	{
		EtceteraAndroid.showAlert(title, message, positiveButton, negativeButton);
		D.Log("[Etcetera plugin] alert: " + message);
	}

	public static void ShowProgressDialog(string message)
	{
		// Shown with an empty title.
		EtceteraAndroid.showProgressDialog(string.Empty, message);
	}

	public static void HideProgressDialog()
	{
		EtceteraAndroid.hideProgressDialog();
	}

	public static void AskForReview(int launchesUntilPrompt, int hoursUntilPrompt, string title, string message, string appleId)
	{
		// The app is identified by the bundle identifier from PluginTools.
		EtceteraAndroid.askForReview(launchesUntilPrompt, hoursUntilPrompt, title, message, PluginTools.GetBundleIdentifier());
	}
}
