using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

// One sound in SoundManager2's play list: the pooled holder's AudioSource plays the clip from the moment the track
// is made; the holder goes back to its pool when the clip has ended or SoundManager2 stops it.
public class Track
{
	public Transform sourceObj;		// Object the sound belongs to
	public Transform soundHolder;	// Pooled object whose AudioSource plays the clip
	public SoundType type;
	public AudioClip clip;
	public float clipVolume;		// Volume asked for this clip
	public float endTime;			// Real time the clip ends; 0 while it loops

	public float totalVolume { get; set; }	// Volume the source plays at

	const string POOL = "Particles";
	/// <summary>
	/// Maps each holder to its current track. When a holder is reused, the newer track owns it and
	/// the older track's release does nothing.
	/// </summary>
	static readonly Dictionary<Transform, Track> _holders = new Dictionary<Transform, Track>();	// holder -> track playing on it

	static Track()
	{
		// Runs once when the type is first used, so one subscription serves all tracks.
		SoundManager2.StopAudioEvent += _OnStopAudio;
	}

	public Track(Transform sourceObj, Transform soundHolder, SoundType type, AudioClip clip, float clipVolume, float totalVolume, bool loop, bool mute)
	{
		this.sourceObj = sourceObj;
		this.soundHolder = soundHolder;
		this.type = type;
		this.clip = clip;
		this.clipVolume = clipVolume;
		this.totalVolume = totalVolume;

		AudioSource source = soundHolder.audio;
		// Adds an AudioSource when the pooled prefab has none.
		if (source == null) source = soundHolder.gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = totalVolume;
		source.loop = loop;
		source.mute = mute;
		source.Play();
		// Example: a 2.5 s clip started at 10 s ends at 12.5 s. Loops keep 0 and never time out in
		// SoundManager2.Update.
		endTime = loop ? 0 : Time.realtimeSinceStartup + clip.length;

		_holders[soundHolder] = this;
		// Looping tracks go back to the pool only through StopAudio.
		if (!loop) Coroutiner.StartCoroutine(_ReleaseWhenDone());
	}

	IEnumerator _ReleaseWhenDone()
	{
		while (_holders.ContainsKey(soundHolder) && _holders[soundHolder] == this && soundHolder != null && soundHolder.audio.isPlaying)
			yield return null;
		_Release(soundHolder, this);
	}

	static void _OnStopAudio(Transform[] holders)
	{
		foreach (Transform holder in holders)
		{
			Track track;
			if (holder == null || !_holders.TryGetValue(holder, out track)) continue;
			holder.audio.Stop();
			_Release(holder, track);
		}
	}

	// Sends the holder back to the pool unless another track plays on it now.
	static void _Release(Transform holder, Track track)
	{
		Track owner;
		if (!_holders.TryGetValue(holder, out owner) || owner != track) return;
		_holders.Remove(holder);
		// An inactive holder is taken as already despawned.
		if (holder != null && holder.gameObject.activeSelf && PoolManager.Pools.ContainsKey(POOL))
			PoolManager.Pools[POOL].Despawn(holder);
	}
}
