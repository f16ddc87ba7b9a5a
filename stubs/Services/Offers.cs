// Stand-in for ru.zenmenix.AdPlugin.Offers (Zenmenix ad plug-in, native binding not available here): the offers
// session and bubble. There is no ad network behind it, so no offers ever open: the session and the bubble state are
// kept and the registered callbacks are never called.
using System.Collections.Generic;

namespace ru.zenmenix.AdPlugin
{
	public static class Offers
	{
		public enum OffersCornerToDisplayFrom { BottomLeft }
		public enum OffersInterfaceOrientationMask { OffersInterfaceOrientationMaskLandscapeAll }
		public enum OffersAndroidStoreType { GOOGLE_PLAY, AMAZON, SAMSUNG }
		public enum OffersCallbackIdentifier { PAUSEDRAWING, RESTARTDRAWING, OFFERSRELEASED, OFFERSCLOSED }
		public enum OffersUIUpdateMethod { Timer }

		static readonly Dictionary<OffersCallbackIdentifier, string[]> _callbacks = new Dictionary<OffersCallbackIdentifier, string[]>();
		static bool _sessionOpen;
		static bool _uiActive;

		public static void registerForOffersNotification(OffersCallbackIdentifier id, string gameObjectName, string methodName)
		{
			_callbacks[id] = new[] { gameObjectName, methodName };
		}

		public static void setOffersUpdateMethod(OffersUIUpdateMethod m)
		{
		}

		public static void initialiseOffersSession(string theme, OffersInterfaceOrientationMask mask, OffersAndroidStoreType storeType)
		{
			_sessionOpen = true;
		}

		public static void activateOffersUI(OffersCornerToDisplayFrom corner)
		{
			_uiActive = _sessionOpen;
		}

		public static void deactivateOffersUI()
		{
			_uiActive = false;
		}

		public static void closeOffersSession()
		{
			_uiActive = false;
			_sessionOpen = false;
			_callbacks.Clear();
		}
	}
}
