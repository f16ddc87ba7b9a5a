using System;
using System.Globalization;
using UnityEngine;

// Native dialogs of the game (prime31 Etcetera): alerts, the progress dialog and the review prompt. The open dialogs
// are kept here for whoever draws them (the host shows them); pressing an alert button (ClickAlertButton) closes the
// alert and raises EtceteraAndroidManager.alertButtonClickedEvent with the button's text.
public class EtceteraPlugin : MonoBehaviour
{
	// The open alert; alertButtons is null when no alert is open.
	public static string alertTitle { get; private set; }
	public static string alertMessage { get; private set; }
	public static string[] alertButtons { get; private set; }
	public static bool isAlertOpen { get { return alertButtons != null; } }

	// The progress dialog's message; null when it is hidden.
	public static string progressMessage { get; private set; }

	// What pressing a button of the open alert does.
	static Action<string> _onAlertButton;

	// Buttons of the review prompt
	const string REVIEW_RATE = "Rate it now";
	const string REVIEW_LATER = "Remind me later";
	const string REVIEW_NO = "No, thanks";

	public static void ShowAlert(string title, string message, string button)
	{
		_Open(title, message, new string[] { button }, EtceteraAndroidManager.RaiseAlertButtonClicked);
	}

	public static void ShowAlert(string title, string message, string positiveButton, string negativeButton)
	{
		_Open(title, message, new string[] { positiveButton, negativeButton }, EtceteraAndroidManager.RaiseAlertButtonClicked);
	}

	// Presses the open alert's button with this text; false when no open alert has it.
	public static bool ClickAlertButton(string text)
	{
		if (!isAlertOpen || Array.IndexOf(alertButtons, text) < 0) return false;
		Action<string> onButton = _onAlertButton;
		alertTitle = null;
		alertMessage = null;
		alertButtons = null;
		_onAlertButton = null;
		D.Log("[Etcetera plugin] alert answered: " + text);
		onButton(text);
		return true;
	}

	public static void ShowProgressDialog(string message)
	{
		progressMessage = message ?? string.Empty;
	}

	public static void HideProgressDialog()
	{
		progressMessage = null;
	}

	// Asks the player to review the game once it has been started `launchesUntilPrompt` times and
	// `hoursUntilPrompt` hours have passed since the first time; "Remind me later" starts the count again,
	// the other answers end the asking.
	public static void AskForReview(int launchesUntilPrompt, int hoursUntilPrompt, string title, string message, string appleId)
	{
		if (PlayerPrefs.GetInt("Review/done", 0) == 1) return;
		if (!PlayerPrefs.HasKey("Review/firstTime"))
			PlayerPrefs.SetString("Review/firstTime", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
		int launches = PlayerPrefs.GetInt("Review/launches", 0) + 1;
		PlayerPrefs.SetInt("Review/launches", launches);
		long firstTime = long.Parse(PlayerPrefs.GetString("Review/firstTime"), CultureInfo.InvariantCulture);
		if (launches < launchesUntilPrompt || (DateTime.UtcNow - new DateTime(firstTime, DateTimeKind.Utc)).TotalHours < hoursUntilPrompt) return;
		_Open(title, message, new string[] { REVIEW_RATE, REVIEW_LATER, REVIEW_NO }, button =>
		{
			if (button == REVIEW_LATER)
			{
				PlayerPrefs.SetString("Review/firstTime", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
				PlayerPrefs.SetInt("Review/launches", 0);
				return;
			}
			PlayerPrefs.SetInt("Review/done", 1);
			if (button == REVIEW_RATE)
				Application.OpenURL(Application.platform == RuntimePlatform.IPhonePlayer
					? "itms-apps://itunes.apple.com/app/id" + appleId
					: "market://details?id=" + PluginTools.GetBundleIdentifier());
		});
	}

	static void _Open(string title, string message, string[] buttons, Action<string> onButton)
	{
		alertTitle = title ?? string.Empty;
		alertMessage = message ?? string.Empty;
		alertButtons = buttons;
		_onAlertButton = onButton;
		D.Log("[Etcetera plugin] alert: " + alertMessage);
	}
}
