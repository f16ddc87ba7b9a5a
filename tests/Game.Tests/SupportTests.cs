using UnityEngine;
using Xunit;

public class SupportTests
{
	public class IapHearer : MonoBehaviour
	{
		public int failed, succeeded;
		void _BuyFailedIAP(MessageBuyFailedIAP msg) { failed++; }
		void _BuySuccessIAP(MessageBuySuccessIAP msg) { succeeded++; }
	}

	[Fact]
	public void GetGivesTheActiveLanguagesTextAndFollowsAChange()
	{
		Host.Reset();
		Host.ResourcesFolder = Player.FindResources();
		Localization.LoadAll("Localization");
		Localization.activeLanguageName = "English";
		string english = Localization.Get("play");
		Localization.activeLanguageName = "de";
		string german = Localization.Get("play");
		Assert.False(string.IsNullOrEmpty(english));
		Assert.NotEqual(english, german);
		Localization.activeLanguageName = "Klingon";
		Assert.True(string.IsNullOrEmpty(Localization.activeLanguageName));
	}

	// The store answers not paid; only the test's own call makes it answer paid.
	[Fact]
	public void APurchaseFailsUnlessTheStoreIsMadeToAnswerPaid()
	{
		Host.Reset();
		var hearer = new GameObject("hearer").AddComponent<IapHearer>();
		Messenger.instance.Listen("ui", hearer);
		new GameObject("StorePlugin").AddComponent<StorePlugin>();
		try
		{
			new MessageBuyIAP(Labels.removeAds);
			Host.Run(0.1f);
			Assert.Equal(1, hearer.failed);
			Assert.Equal(0, hearer.succeeded);

			StoreService.answerPaid = true;
			new MessageBuyIAP(Labels.removeAds);
			Host.Run(0.1f);
			Assert.Equal(1, hearer.succeeded);
		}
		finally { StoreService.answerPaid = false; }
	}

	[Fact]
	public void MutingSfxSilencesAnSfxTrackAndNotMusic()
	{
		Session.Start("Menu_Screen");
		SoundManager2 sound = Managers.GetSound();
		AudioClip clip = (AudioClip)Resources.Load("Sounds/sfx/effects/swish1_wav", typeof(AudioClip));
		AudioSource sfx = sound.PlayAudio(SoundType.Sfx, clip, true).audio;
		AudioSource music = sound.PlayAudio(SoundType.Music, clip, true, true).audio;
		sound.SetMute(SoundType.Sfx, true);
		Assert.True(sfx.mute);
		Assert.False(music.mute);
		sound.SetMute(SoundType.Sfx, false);
	}
}
