// Stand-in for ru.zenmenix.AdPlugin.Terms (Zenmenix terms / age-verification plug-in, native binding not available
// here): starting a session reports PENDINGDIALOGDISPLAY (the age dialog is waiting to be shown); showTermsUI stands
// for the player passing the dialog and reports CRITERIAMET. Reports go, as from the native side, by
// GameObject.Find(gameObjectName).SendMessage(methodName, message) to the receivers registered for each identifier.
using System.Collections.Generic;
using UnityEngine;

namespace ru.zenmenix.AdPlugin
{
	public static class Terms
	{
		public enum AgeVerificationCallbackIdentifier { CRITERIAMET, CRITERIANOTMET, PENDINGDIALOGDISPLAY }
		public enum ComplianceLevel { KIDS }

		static readonly Dictionary<AgeVerificationCallbackIdentifier, string[]> _callbacks = new Dictionary<AgeVerificationCallbackIdentifier, string[]>();
		static bool _sessionOpen;

		public static void registerForTermsNotification(AgeVerificationCallbackIdentifier id, string gameObjectName, string methodName)
		{
			_callbacks[id] = new[] { gameObjectName, methodName };
		}

		public static void initialiseTermsSession(bool preCOPPA, bool useCustomSkin, ComplianceLevel level)
		{
			_sessionOpen = true;
			Notify(AgeVerificationCallbackIdentifier.PENDINGDIALOGDISPLAY, "age verification dialog pending");
		}

		public static void showTermsUI()
		{
			if (_sessionOpen) Notify(AgeVerificationCallbackIdentifier.CRITERIAMET, "age verification criteria met");
		}

		public static void closeTermsSession()
		{
			_sessionOpen = false;
		}

		static void Notify(AgeVerificationCallbackIdentifier id, string message)
		{
			string[] receiver;
			if (!_callbacks.TryGetValue(id, out receiver) || receiver[0] == null) return;
			GameObject go = GameObject.Find(receiver[0]);
			if (go != null) go.SendMessage(receiver[1], message, SendMessageOptions.DontRequireReceiver);
		}
	}
}
