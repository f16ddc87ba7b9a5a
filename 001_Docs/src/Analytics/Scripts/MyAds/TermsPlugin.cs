/*
 * Runs a terms and age-verification session through the Terms plugin and reports the outcome to
 * the game. StartSession registers three callbacks by receiver and method name, using the
 * GameObject name captured in Awake, then opens the session. init blocks a second start until
 * EndSession clears it. The plugin's callbacks arrive at instance handlers, which forward to
 * static methods that update the shared flags and raise AgeVerificationEvent. ShowTerms only works
 * between the pending-dialog callback and a met or not-met result.
 */
using UnityEngine;
using Terms = ru.zenmenix.AdPlugin.Terms;


public class TermsPlugin : MonoBehaviour
{
	/// <summary>
	/// Raised with true when the criteria are met and false when they are not. The pending-dialog
	/// callback does not raise it.
	/// </summary>
	public static event System.Action<bool> AgeVerificationEvent;


	public static bool preCOPPA { get; private set; }
	public static bool ageCriteriaPassed { get; private set; }
	public static Terms.ComplianceLevel complianceLevel { get; private set; }


	static bool useCustomSkin;
	static bool canShowTermsUI;
	static bool init;

	static string recieverName;


	void Awake()
	{
		recieverName = gameObject.name;
		DontDestroyOnLoad(transform.gameObject);
	}


	public static void StartSession(bool preCOPPA, Terms.ComplianceLevel complianceLevel)
	{
		// A repeated call is ignored even when its arguments differ, so preCOPPA and
		// complianceLevel keep their first values until EndSession.
		if(init) {
			D.Log("[Terms plugin] session already started");
			return;
		}

		TermsPlugin.preCOPPA = preCOPPA;
		TermsPlugin.complianceLevel = complianceLevel;

		// Reset before registering, so a restarted session does not inherit a result or a show
		// permission from the previous one.
		useCustomSkin = false;
		canShowTermsUI = false;
		ageCriteriaPassed = false;

		Terms.registerForTermsNotification(
			Terms.AgeVerificationCallbackIdentifier.CRITERIAMET, recieverName, "OnAgeVerificationCriteriaMet");
		Terms.registerForTermsNotification(
			Terms.AgeVerificationCallbackIdentifier.CRITERIANOTMET, recieverName, "OnAgeVerificationCriteriaNotMet");
		Terms.registerForTermsNotification(
			Terms.AgeVerificationCallbackIdentifier.PENDINGDIALOGDISPLAY, recieverName, "OnAgeVerificationPendingDialogDisplay");

		Terms.initialiseTermsSession(preCOPPA, useCustomSkin, complianceLevel);
		D.Log("[Terms plugin] terms session started");

		init = true;
	}


	public static void ShowTerms()
	{
		if(canShowTermsUI) {
			Terms.showTermsUI();
		}
	}


	/// <summary>
	/// Has no init check: calling it without a started session still calls closeTermsSession and
	/// leaves init false.
	/// </summary>
	public static void EndSession()
	{
		Terms.closeTermsSession();
		D.Log("[Terms plugin] terms session closed");

		init = false;
	}


	/// <summary>
	/// The plugin targets this instance method by name; it forwards to the static version so the
	/// shared static state is updated.
	/// </summary>
	void OnAgeVerificationCriteriaMet(string message)
	{
		AgeVerificationCriteriaMet(message);
	}

	static void AgeVerificationCriteriaMet(string message)
	{
		D.Log(string.Format("[Terms plugin] OnAgeVerificationCriteriaMet message received: {0}", message));

		ageCriteriaPassed = true;
		canShowTermsUI = false;

		if(AgeVerificationEvent != null) {
			AgeVerificationEvent(ageCriteriaPassed);
		}
	}

	void OnAgeVerificationCriteriaNotMet(string message)
	{
		AgeVerificationCriteriaNotMet(message);
	}

	static void AgeVerificationCriteriaNotMet(string message)
	{
		D.Log(string.Format("[Terms plugin] OnAgeVerificationCriteriaNotMet message received: {0}", message));

		ageCriteriaPassed = false;
		canShowTermsUI = false;

		if(AgeVerificationEvent != null) {
			AgeVerificationEvent(ageCriteriaPassed);
		}
	}

	void OnAgeVerificationPendingDialogDisplay(string message)
	{
		AgeVerificationPendingDialogDisplay(message);
	}

	static void AgeVerificationPendingDialogDisplay(string message)
	{
		D.Log(string.Format("[Terms plugin] OnAgeVerificationPendingDialogDisplay message received: {0}", message));

		canShowTermsUI = true;
	}
}
