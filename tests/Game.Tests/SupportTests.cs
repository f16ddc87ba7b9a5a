using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class SupportTests
{
	public class IapHearer : MonoBehaviour
	{
		public int failed, succeeded;
		public List<string> restored = new List<string>();
		void _BuyFailedIAP(MessageBuyFailedIAP msg) { failed++; }
		void _BuySuccessIAP(MessageBuySuccessIAP msg) { succeeded++; if (msg.performRestore) restored.Add(msg.item); }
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

	// The store answers not paid; only the test's own call makes it answer paid. A restore gives back what was bought.
	[Fact]
	public void APurchaseFailsUnlessTheStoreIsMadeToAnswerPaid()
	{
		Host.Reset();
		((List<string>)typeof(StoreService).GetField("bought", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();	// nothing bought yet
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

			new MessageOnRestoreIAP();
			Host.Run(0.1f);
			Assert.Equal(new[] { Labels.removeAds }, hearer.restored);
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
