/*
 * Holds the string constants the game shares: bundle identifiers, purchase labels, store names,
 * preference keys, ad-placement keys, language and location codes, and a table of tutorial
 * entries. Almost every value is a compile-time const, so it is baked into calling code when that
 * code is compiled, and a change only takes effect after a rebuild. The two array properties build
 * a fresh array on each read. tutorialData is a single shared static array, created once with the
 * class.
 */
using UnityEngine;


public static class Labels
{
	// bundles
	/// <summary>
	/// ru.zenmenix.slyfox.rc2
	/// </summary>
	public const string bundleTestId = "ru.zenmenix.slyfox.rc2";

	/// <summary>
	/// com.zalrizo.slyfox
	/// </summary>
	public const string bundleApple = "com.zalrizo.slyfox";

	/// <summary>
	/// com.zalrizo.slyfoxfree.android.aja
	/// </summary>
	public const string bundleGoogleAJA = "com.zalrizo.slyfoxfree.android.aja";

	/// <summary>
	/// com.zalrizo.slyfoxfree.android.row
	/// </summary>
	public const string bundleGoogleROW = "com.zalrizo.slyfoxfree.android.row";

	/// <summary>
	/// com.zalrizo.slyfox.android.ajakindle
	/// </summary>
	public const string bundleAmazonAJA = "com.zalrizo.slyfox.android.ajakindle";

	/// <summary>
	/// com.zalrizo.slyfox.android.rowkindle
	/// </summary>
	public const string bundleAmazonROW = "com.zalrizo.slyfox.android.rowkindle";

	/// <summary>
	/// com.zalrizo.slyfox.android.ajakindlefreetime
	/// </summary>
	public const string bundleAmazonKidsAJA = "com.zalrizo.slyfox.android.ajakindlefreetime";

	/// <summary>
	/// com.zalrizo.slyfox.android.ww
	/// </summary>
	public const string bundleGeneric = "com.zalrizo.slyfox.android.ww";

	/// <summary>
	/// com.partnerco.android.slyfox.rowsamsung
	/// </summary>
	public const string bundleSamsung = "com.partnerco.android.slyfox.rowsamsung";

	/// <summary>
	/// ru.zenmenix.slyfox.touchtunes
	/// </summary>
	public const string bundleTouchTunes = "ru.zenmenix.slyfox.touchtunes";


	// IAP shop labels
	public const string quickUnlock = "quick_unlock";
	public const string removeAds = "remove_ads";

	// STORE ids for PLayer stats
	public const string ingameStore = "In-game Store";
	public const string appStore = "App Store";
	public const string googleStore = "Google Play";
	public const string amazonStore = "Amazon";
	public const string touchTunes = "Touch Tunes";
	public const string unknownStore = "Other";


	/// <summary>
	/// This is fixed at compile time to googleStore, so every build reports "Google Play" here
	/// whatever bundle it ships under. Targeting another store means editing this line.
	/// </summary>
	public const string storeName = googleStore;


	// preferences
	public const string baseAccSensitivity = "Control/baseAccSensitivity";
	/// <summary>
	/// All control preferences share the Control/ prefix. If a key is renamed, any value stored
	/// under the old name is no longer found.
	/// </summary>
	public const string baseJoySensitivity = "Control/baseJoySensitivity";
	public const string baseMtpSensitivity = "Control/baseMtpSensitivity";
	public const string baseGameAngleX = "Control/baseGameAngleX";
	public const string baseGameAngleY = "Control/baseGameAngleY";
	public const string typeControl = "Control/typeControl";
	public const string fixedJoy = "Control/fixedJoy";

	public const string language = "Language";
	public const string locations = "Locations";

	public const string previousVersion = "Update/previousVersion";
	public const string currentVersion = "Update/currentVersion";

	public const string firstStart = "FirstStart";
	public const string interfaceAutoShowMode = "InterfaceAutoShowMode";


	// fuse
	public const string fuse = "Fuse/";
	/// <summary>
	/// These keys are built by const concatenation, so fuseIntAtStartup is
	/// "Fuse/interstitial_at_startup". Editing fuse changes the prefix of all four keys at once.
	/// </summary>
	public const string fuseIntAtStartup = fuse + "interstitial_at_startup";
	public const string fuseIntAfterResults = fuse + "interstitial_after_results";
	public const string fuseIntFlood = fuse + "interstitial_floodcontrol";
	/// <summary>
	/// This is only a prefix ending in "iap_"; appending a label such as removeAds gives
	/// "Fuse/iap_remove_ads".
	/// </summary>
	public const string fuseIAP = fuse + "iap_";


	// languages
	public const string en = "en";
	public const string cn = "cn";
	public const string fr = "fr";
	public const string ru = "ru";
	public const string de = "de";
	public const string it = "it";
	public const string es = "es";
	public const string kr = "kr";
	public const string jp = "jp";

	/// <summary>
	/// Returns a new array on every read, so a caller may change it without affecting anyone else,
	/// at the cost of one allocation per access. The order is de, en, es, fr, it, ru, then kr, cn,
	/// jp, which differs from the declaration order above.
	/// </summary>
	public static string[] languages
	{
		get
		{
			return new string[]{ de, en, es, fr, it, ru, kr, cn, jp };
		}
	}

	// external links
	public const string shareUrl = "http://bit.ly/flyingfoxgame";
	public const string zenmenixUrl = "http://zenmenix-games.com/";
	// https as iTunes has problems with linked profile display in the upper-left corner
	// and displays "???" instead (as if there is a character set problem but it's just a url with "non-english" chars)
	public const string twitterURL = "https://twitter.com/zenmenixgames/";
	public const string facebookURL = "https://www.facebook.com/ZenmeNixStudioLLC/";

	// locationId
	public const string locationId1 = "Forest glade";
	public const string locationId2 = "Chickyard";
	public const string locationId3 = "Pond";
	public const string locationId4 = "Frozen";

	// locationKey
	public const string locationKey1 = "forestFlight";
	public const string locationKey2 = "stealthBomber";
	public const string locationKey3 = "waterWings";
	public const string locationKey4 = "frozenNosedive";

	/// <summary>
	/// Uses the same fresh-array pattern as languages: index 0 holds locationKey1 and index 3 holds
	/// locationKey4. No matching array exists for the locationId strings.
	/// </summary>
	public static string[] locationKey { get { return new string[]{ locationKey1, locationKey2, locationKey3, locationKey4 };}}

	// notifications of user achievements
	public const string newAchievement = "newAchievement";

	public const string newChapter = "newChapter";


	/// <summary>
	/// A plain mutable holder with public fields. The constructor stores the references it is given
	/// as they are, so the sound array is shared with whoever passed it in.
	/// </summary>
	public class TutorialData
	{
		public string head;
		public string body;
		/// <summary>
		/// May be null: the earnPoints and avoidWasps entries pass null, so code reading this must
		/// handle that case as well as arrays of one or two paths.
		/// </summary>
		public string[] sound;

		public TutorialData(string head, string body, string[] sound)
		{
			this.head = head;
			this.body = body;
			this.sound = sound;
		}
	}

	/// <summary>
	/// A public static array of 19 entries that any code can read or reassign. Entries are told
	/// apart by position, because head is not unique: two consecutive entries both use "throwItems"
	/// and differ in body and in their second sound path.
	/// </summary>
	public static TutorialData[] tutorialData = new TutorialData[]{
		new TutorialData(
			"firstFlight",
			"collectAllStars",
			new string[]{ "instructions/first_flight/instr_collect_all_stars" }),

		new TutorialData(
			"useAccelerometer",
			"tutorialTiltYourDevice",
			new string[]{ "introduction/ctrls_select_accelerometer" }),

		new TutorialData(
			"tutorialUseTouchControls",
			"tutorialTapScreenToFly",
			new string[]{ "introduction/ctrls_select_touch" }),

		new TutorialData(
			"tutorialUseJoystick",
			"tutorialUseVirtualJoystick",
			new string[]{ "introduction/ctrls_select_joystick" }),

		new TutorialData(
			"divingAndGrabbing",
			"tapAndHoldDiveButton",
			new string[]{ "instructions/catch_chickens/instr_lets_catch", "instructions/catch_chickens/instr_dive_button" }),

		new TutorialData(
			"earnPoints",
			"carryChicken",
			null),

		new TutorialData(
			"catchChicken",
			"tapChicken",
			new string[]{ "instructions/catch_chickens/instr_lets_catch", "instructions/catch_chickens/touch/instr_touch_controls" }),

		new TutorialData(
			"timeIndicator",
			"timeOfEssence",
			new string[]{ "instructions/time/instr_time_is_of_the essence" }),

		new TutorialData(
			"breakBarriers",
			"pickStone",
			new string[]{ "instructions/break_barriers/instr_break_the barriers" }),

		new TutorialData(
			"grabAndDrop",
			"tapStone",
			new string[]{ "instructions/break_barriers/touch/instr_tap_break_step1", "instructions/break_barriers/touch/instr_tap_break_step3" }),

		new TutorialData(
			"quickDive",
			"diveOntoTarget",
			new string[]{ "instructions/dive_from_altitude/instr_dive_from_altitude" }),

		new TutorialData(
			"throwItems",
			"swipeFingerOffDiveButton",
			new string[]{ "instructions/throw_items/instr_throw_items", "instructions/throw_items/instr_throw_items_general" }),
		new TutorialData(
			"throwItems",
			"touchSlyAndSwipe",
			new string[]{ "instructions/throw_items/instr_throw_items", "instructions/throw_items/touch/instr_tap_throw_items" }),

		new TutorialData(
			"avoidWasps",
			"contactWasps",
			null),

		new TutorialData(
			"blowIt",
			"destroyBarriers",
			new string[]{ "instructions/explosives/instr_explosives" }),

		new TutorialData(
			"keepQuiet",
			"keepAnEye",
			new string[]{ "instructions/night_behavior/instr_quiet_at_night" }),

		new TutorialData(
			"cardboard",
			"youCanGrab",
			new string[]{ "instructions/cardboard_boxes/instr_cardboard_boxes" }),

		new TutorialData(
			"ducks",
			"insteadOfRunning",
			new string[]{ "instructions/ducks/instr_ducks" }),

		new TutorialData(
			"saveChickens",
			"ifChickensFall",
			new string[]{ "instructions/save_chickens/instr_save_chickens" })
	};

	public const string googlePublicKey = "YOUR_GOOGLE_PLAY_PUBLIC_KEY";

	public const string defaultPool = "Particles";
}
