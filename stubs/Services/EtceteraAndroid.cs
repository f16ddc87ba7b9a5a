// Stand-in for EtceteraAndroid (prime31 Etcetera plug-in, Android native dialogs not available here): alerts, the
// progress dialog and the review prompt. The open dialogs are kept for the host to show; the host presses an alert
// button (ClickAlertButton), which closes the alert and raises EtceteraAndroidManager.alertButtonClickedEvent with the
// button's text. The review prompt counts launches and hours in PlayerPrefs.
using System;
using System.Globalization;
using UnityEngine;

public static class EtceteraAndroid
{
	// Host side: the open alert (alertButtons is null when none is open) and the progress dialog's message (null
	// when hidden).
	public static string alertTitle { get; private set; }
	public static string alertMessage { get; private set; }
	public static string[] alertButtons { get; private set; }
	public static bool isAlertOpen { get { return alertButtons != null; } }
	public static string progressMessage { get; private set; }

	// What pressing a button of the open alert does.
	static Action<string> _onAlertButton;

	// Buttons of the review prompt
	const string REVIEW_RATE = "Rate it now";
	const string REVIEW_LATER = "Remind me later";
	const string REVIEW_NO = "No, thanks";

	public static void showAlert(string title, string message, string positiveButton)
	{
		Open(title, message, new string[] { positiveButton }, EtceteraAndroidManager.RaiseAlertButtonClicked);
	}

	public static void showAlert(string title, string message, string positiveButton, string negativeButton)
	{
		Open(title, message, new string[] { positiveButton, negativeButton }, EtceteraAndroidManager.RaiseAlertButtonClicked);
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
		onButton(text);
		return true;
	}

	public static void showProgressDialog(string title, string message)
	{
		progressMessage = message ?? string.Empty;
	}

	public static void hideProgressDialog()
	{
		progressMessage = null;
	}

	// Asks the player to review the app once it has been started `launchesUntilPrompt` times and
	// `hoursUntilPrompt` hours have passed since the first time; "Remind me later" starts the count again,
	// the other answers end the asking; "Rate it now" opens the app's page in the store.
	public static void askForReview(int launchesUntilPrompt, int hoursUntilPrompt, string title, string message, string packageName)
	{
		if (PlayerPrefs.GetInt("Review/done", 0) == 1) return;
		if (!PlayerPrefs.HasKey("Review/firstTime"))
			PlayerPrefs.SetString("Review/firstTime", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
		int launches = PlayerPrefs.GetInt("Review/launches", 0) + 1;
		PlayerPrefs.SetInt("Review/launches", launches);
		long firstTime = long.Parse(PlayerPrefs.GetString("Review/firstTime"), CultureInfo.InvariantCulture);
		if (launches < launchesUntilPrompt || (DateTime.UtcNow - new DateTime(firstTime, DateTimeKind.Utc)).TotalHours < hoursUntilPrompt) return;
		Open(title, message, new string[] { REVIEW_RATE, REVIEW_LATER, REVIEW_NO }, button =>
		{
			if (button == REVIEW_LATER)
			{
				PlayerPrefs.SetString("Review/firstTime", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
				PlayerPrefs.SetInt("Review/launches", 0);
				return;
			}
			PlayerPrefs.SetInt("Review/done", 1);
			if (button == REVIEW_RATE)
				Application.OpenURL("market://details?id=" + packageName);
		});
	}

	static void Open(string title, string message, string[] buttons, Action<string> onButton)
	{
		alertTitle = title ?? string.Empty;
		alertMessage = message ?? string.Empty;
		alertButtons = buttons;
		_onAlertButton = onButton;
	}
}
