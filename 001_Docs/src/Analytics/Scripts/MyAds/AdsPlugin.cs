/*
 * Wraps two ad back ends behind static calls: the Offers plugin shows a corner banner and FuseAPI
 * shows interstitials. An instance is expected in the scene before StartSession. Its Awake records
 * the GameObject name that StartSession hands to Offers as the callback receiver, and
 * DontDestroyOnLoad keeps the object alive so the FuseAPI handlers subscribed in Start stay
 * attached across scenes. ShowAd and HideAd do nothing until StartSession has set init. isAdActive
 * tracks both those calls and the FuseAPI display and close events.
 */
using UnityEngine;
using Offers = ru.zenmenix.AdPlugin.Offers;


public class AdsPlugin : MonoBehaviour
{
	/// <summary>
	/// Set to true as soon as ShowAd is called, before anything is displayed, and again by
	/// OnAdDisplayed. Cleared by HideAd and OnAdWillClose.
	/// </summary>
	public static bool isAdActive { get; private set; }


	static bool init;
	static bool isAdCached;

	static string recieverName;


	void Awake()
	{
		// StartSession reads this static name, so it must run after this Awake, or the callbacks
		// are registered with a null receiver.
		recieverName = gameObject.name;
		DontDestroyOnLoad(transform.gameObject);
	}

	void Start()
	{
		FuseAPI.SessionStartReceived += OnSessionStartRecieved;
		FuseAPI.AdAvailabilityResponse += OnAdAvailabilityResponse;
		FuseAPI.AdDisplayed += OnAdDisplayed;
		FuseAPI.AdWillClose += OnAdWillClose;
	}

	void OnDestroy()
	{
		FuseAPI.SessionStartReceived -= OnSessionStartRecieved;
		FuseAPI.AdAvailabilityResponse -= OnAdAvailabilityResponse;
		FuseAPI.AdDisplayed -= OnAdDisplayed;
		FuseAPI.AdWillClose -= OnAdWillClose;
	}

	/// <summary>
	/// Sets init first, then starts Offers and then FuseAPI. Nothing here checks init, so a second
	/// call repeats every registration and both session starts.
	/// </summary>
	public static void StartSession(string key)
	{
		init = true;

		// init Offers
		Offers.registerForOffersNotification(
			Offers.OffersCallbackIdentifier.PAUSEDRAWING, recieverName, "OnPauseDrawing");

		Offers.registerForOffersNotification(
			Offers.OffersCallbackIdentifier.RESTARTDRAWING, recieverName, "OnRestartDrawing");

		Offers.registerForOffersNotification(
			Offers.OffersCallbackIdentifier.OFFERSRELEASED, recieverName, "OnOffersReleased");

		Offers.registerForOffersNotification(
			Offers.OffersCallbackIdentifier.OFFERSCLOSED, recieverName, "OnOffersClosed");

		Offers.setOffersUpdateMethod(Offers.OffersUIUpdateMethod.Timer);

		Offers.initialiseOffersSession(
			"cartoon",
			Offers.OffersInterfaceOrientationMask.OffersInterfaceOrientationMaskLandscapeAll,
			offersStoreType);

		D.Log("[Ads plugin] Offers session started");

		// init FuseAPI
		FuseAPI.StartSession(key);
		D.Log("[Ads plugin] FuseBoxx session started");
	}

	public static void EndSession()
	{
		init = false;

		Offers.closeOffersSession();

		D.Log("[Ads plugin] Offers session closed");
	}

	/// <summary>
	/// Amazon is tested before Samsung, so a build where both flags hold gets AMAZON. Every other
	/// case, including none of the flags being true, ends at GOOGLE_PLAY.
	/// </summary>
	static Offers.OffersAndroidStoreType offersStoreType
	{
		get
		{
			if(PluginTools.isAmazonApp) {
				return Offers.OffersAndroidStoreType.AMAZON;
			}
			else if(PluginTools.isSamsungApp) {
				return Offers.OffersAndroidStoreType.SAMSUNG;
			}
			else if(PluginTools.isGoogleApp) {
				return Offers.OffersAndroidStoreType.GOOGLE_PLAY;
			}

			return Offers.OffersAndroidStoreType.GOOGLE_PLAY;
		}
	}

	/// <summary>
	/// Before StartSession or after EndSession this returns early and leaves isAdActive unchanged.
	/// </summary>
	public static void ShowAd(AdType type)
	{
		if(!init) {
			return;
		}

		isAdActive = true;

		switch(type) {
		case AdType.BANNER:
			Offers.activateOffersUI(Offers.OffersCornerToDisplayFrom.BottomLeft);
			D.Log("[Ads plugin] Offers bubble activated");
			break;

		case AdType.INTERSTITIAL:
			FuseAPI.ShowAd();
			D.Log(string.Format("[Ads plugin] FuseBoxx {0} activated", type));
			break;
		}
	}

	public static void ShowAd()
	{
		ShowAd(AdType.BANNER);
	}

	/// <summary>
	/// For INTERSTITIAL, only the flag is cleared here.
	/// </summary>
	public static void HideAd(AdType type)
	{
		if(!init) {
			return;
		}

		isAdActive = false;

		switch(type) {
		case AdType.BANNER:
			Offers.deactivateOffersUI();
			D.Log("[Ads plugin] Offers bubble deactivated");
			break;

		case AdType.INTERSTITIAL:
			break;
		}
	}

	public static void HideAd()
	{
		HideAd(AdType.BANNER);
	}


	void OnSessionStartRecieved()
	{
		D.Log("[Ads plugin] OnSessionStartRecieved");
		// Once the session has started, asks FuseAPI whether an ad is ready; the answer comes back
		// through OnAdAvailabilityResponse.
		FuseAPI.CheckAdAvailable();
	}

	void OnAdAvailabilityResponse(int isAdAvailable, int hasError)
	{
		D.Log(string.Format(
			"[Ads plugin] OnAdAvailabilityResponse: isAdAvailible = {0}, hasError = {1}",
			isAdAvailable,
			hasError));

		// Only a value of 1 counts as available; 0 or any other value clears isAdCached. hasError
		// is logged but does not affect the result.
		if(isAdAvailable == 1) {
			isAdCached = true;
		}
		else {
			isAdCached = false;
		}
	}

	void OnAdDisplayed()
	{
		D.Log("[Ads plugin] OnAdDisplayed");

		isAdActive = true;
	}

	void OnAdWillClose()
	{
		D.Log("[Ads plugin] OnAdWillClose");

		isAdActive = false;
	}

	/// <summary>
	/// These four public handlers are the targets named in StartSession. Their bodies do nothing
	/// besides the D.Log call.
	/// </summary>
	public void OnPauseDrawing(string message)
	{
		D.Log(string.Format("[Ads plugin] OnPauseDrawing message received: {0}", message));
	}

	public void OnRestartDrawing(string message)
	{
		D.Log(string.Format("[Ads plugin] OnRestartDrawing message received: {0}", message));
	}

	public void OnOffersReleased(string message)
	{
		D.Log(string.Format("[Ads plugin] OnOffersReleased message received: {0}", message));
	}

	public void OnOffersClosed(string message)
	{
		D.Log(string.Format("[Ads plugin] OnOffersClosed message received: {0}", message));
	}
}
