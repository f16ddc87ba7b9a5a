/*
 * Checks two support services: text lookup follows the active language and clears it on an unknown
 * name, and muting the Sfx sound type mutes an Sfx source but not a Music one.
 */
using UnityEngine;
using Xunit;

public class SupportTests
{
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
		// An unknown language name is not kept: the active name reads back empty.
		Localization.activeLanguageName = "Klingon";
		Assert.True(string.IsNullOrEmpty(Localization.activeLanguageName));
	}

	[Fact]
	public void MutingSfxSilencesAnSfxTrackAndNotMusic()
	{
		Session.Start("Menu_Screen");
		SoundManager2 sound = Managers.GetSound();
		AudioClip clip = (AudioClip)Resources.Load("Sounds/sfx/effects/swish1_wav", typeof(AudioClip));
		AudioSource sfx = sound.PlayAudio(SoundType.Sfx, clip, true).audio;
		// The same clip plays as Music, so only the SoundType separates the two sources.
		AudioSource music = sound.PlayAudio(SoundType.Music, clip, true, true).audio;
		sound.SetMute(SoundType.Sfx, true);
		Assert.True(sfx.mute);
		Assert.False(music.mute);
		sound.SetMute(SoundType.Sfx, false);
	}
}
