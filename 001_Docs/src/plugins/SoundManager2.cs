/*
 * Plays AudioClips through holder objects spawned from the "Particles" pool and keeps one Track
 * per playing sound in _playList, so that volume and mute changes reach sounds already playing.
 * The manager itself only spawns a holder, builds a Track and raises PlayAudioEvent. Stopping
 * removes entries and raises StopAudioEvent, so listeners to these static events act on the
 * holders. Mute flags persist in PlayerPrefs, Update prunes finished or destroyed entries, and
 * clips load through Resources with a cache keyed by path.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;

// Add script to a game object to play audio more simply
// Also plays audio using pooling techniques, data is stored in PlayList and recycled when the source is done

[AddComponentMenu("Sample Studio/Managers/Sound Manager")]
public class SoundManager2 : MonoBehaviour
{
	/// <summary>
	/// Per-category volume multipliers. The global value multiplies every category when a track's
	/// total volume is computed.
	/// </summary>
	[Serializable]
	public class Volume
	{
		public float global = 1f;
		public float music = 1f;
		public float sfx = 1f;
		public float voice = 1f;

		public Volume(){}
		/// <summary>
		/// The copy constructor is protected and is used through Clone.
		/// </summary>
		protected Volume(Volume volume)
		{
			this.global = volume.global;
			this.music = volume.music;
			this.sfx = volume.sfx;
			this.voice = volume.voice;
		}
		public Volume Clone()
		{
			return new Volume(this);
		}
	}

	[Serializable]
	public class Mute
	{
		public bool music;
		public bool sfx;
		public bool voice;
	}

	public Volume volume;
	public Mute mute;
	public Transform audioObjectPrefab;	// A temporary object that will be created to play audio - drag a prefab into this field
	public string pathAudio;

	private Transform _transform;
	private List<Track> _playList ;	// Contains data on audio currently playing
    private Volume _baseVolume;		// Contains base values for volume for restore
	/// <summary>
	/// The key is path and name joined together. A failed load stores null as well, so a missing
	/// clip is not loaded again.
	/// </summary>
	private Dictionary<string, AudioClip> _cache;

	public static event Action<Track> PlayAudioEvent;
	public static event Action<Transform[]> StopAudioEvent;

	void Awake()
	{
		_transform = transform;
		_playList = new List<Track>();
		_cache = new Dictionary<string, AudioClip>();

        // The pool is created only when absent, so a second manager reuses the first one's pool
        // and prefab. It preloads three holders and caps the pool at three.
        if (!PoolManager.Pools.ContainsKey("Particles"))
        {
            PoolManager.Pools.Create("Particles");
            PrefabPool pool = new PrefabPool(audioObjectPrefab);
            pool.preloadAmount = 3;
            pool.limitInstances = true;
            pool.limitAmount = 3;
			PoolManager.Pools["Particles"].CreatePrefabPool(pool);
        }
        // Taken before any SetVolume call, so SetRelativeVolume always scales from the inspector
        // values.
        _baseVolume = volume.Clone();
		// GetInt returns 0 for a missing key, so each category starts unmuted on the first run.
		// Each SetMute call writes the value back.
		if(PlayerPrefs.GetInt("Sound/muteMusic") == 1){
			SetMute(SoundType.Music, true);
		}
		else{
			SetMute(SoundType.Music, false);
		}
		if(PlayerPrefs.GetInt("Sound/muteSfx") == 1){
			SetMute(SoundType.Sfx, true);
		}
		else{
			SetMute(SoundType.Sfx, false);
		}
		if(PlayerPrefs.GetInt("Sound/muteVoice") == 1){
			SetMute(SoundType.Voice, true);
		}
		else{
			SetMute(SoundType.Voice, false);
		}
	}

	// Check to see if it's time to remove some playing audio from the pool
	void Update()
	{
		// Walks backwards so that RemoveAt does not skip entries. An endTime of 0 or less counts
		// as no end, and Equals(null) catches destroyed holders or sources. Removing an entry does
		// not stop its audio.
		for(int i = _playList.Count - 1; i >= 0; i--)
		{
			if((_playList[i].endTime > 0 && _playList[i].endTime <= Time.realtimeSinceStartup)
				|| _playList[i].sourceObj.Equals(null)
				|| _playList[i].soundHolder.Equals(null))
			{
				_playList.RemoveAt(i);
			}
		}
	}

	//设置是否静音
    public void SetMute(SoundType type, bool val)
    {
		// Stores and persists the flag, then applies it to the AudioSource of every playing track
		// of that type.
		switch(type)
		{
			case SoundType.Music:
				mute.music = val;
				PlayerPrefs.SetInt("Sound/muteMusic", (val) ? 1 : 0);
			break;
			case SoundType.Sfx:
				mute.sfx = val;
				PlayerPrefs.SetInt("Sound/muteSfx", (val) ? 1 : 0);
			break;
			case SoundType.Voice:
				PlayerPrefs.SetInt("Sound/muteVoice", (val) ? 1 : 0);
				mute.voice = val;
			break;
		}
		foreach(Track track in _playList)
		{// Modify tracks that are currently playing to reflect a change in mute value
			if(track.type == type)
				track.soundHolder.audio.mute = val;
		}
    }

    /// <summary>
    /// The volume is clamped to 0..1 before it is stored.
    /// </summary>
    public void SetVolume(SoundType type, float volume)
    {
		volume = Mathf.Clamp01(volume);
		switch(type)
		{
			case SoundType.Music:
				this.volume.music = volume;
			break;
			case SoundType.Sfx:
				this.volume.sfx = volume;
			break;
			case SoundType.Voice:
				this.volume.voice = volume;
			break;
		}
        foreach(Track track in _playList)
		{
			if(track.type == type){
				// Total = clip volume × category × global. For example, 0.5 × 0.8 × 1 gives 0.4.
				track.totalVolume = track.clipVolume * volume * this.volume.global;
                track.soundHolder.audio.volume = track.totalVolume;
			}
		}
    }

    public void SetRelativeVolume(SoundType type, float multiplier)
    {
        // Scales from the snapshot, not the current value. For example, a base of 0.8 with a
        // multiplier of 1.5 asks for 1.2, which SetVolume clamps to 1.
        SetVolume(type, GetBaseVolume(type) * multiplier);
    }

	/// <summary>
	/// A type outside the three cases returns 0.
	/// </summary>
	public float GetVolume(SoundType type)
	{
		float vol = 0;
        switch (type)
        {
            case SoundType.Music:
                vol = volume.music;
			break;
			case SoundType.Sfx:
                vol = volume.sfx;
            break;
			case SoundType.Voice:
                vol = volume.voice;
            break;
		}
		return vol;
	}

    public float GetBaseVolume(SoundType type)
    {
        float vol = 0;
        switch (type)
        {
            case SoundType.Music:
                vol = _baseVolume.music;
                break;
            case SoundType.Sfx:
                vol = _baseVolume.sfx;
                break;
            case SoundType.Voice:
                vol = _baseVolume.voice;
            break;
        }
        return vol;
    }

	// Play a clip through this object, adding it to the list of sources that are playing sounds currently
    public Transform PlayAudio(SoundType type, AudioClip clip, Transform sourceObj, float volume, bool loop, bool allowClone)
    {
		// A null clip returns null without spawning a holder.
		if (!clip) return null;
		
		Transform soundHolder = null;
		bool playSame = false;
		// When clones are not allowed, the holder already playing this clip from this source is
		// reused. playSame then keeps a second Track out of the list, but the event is still
		// raised.
		if(!allowClone)
		{// See if same audio is being played from same source, if so, play over existing audio
			soundHolder = GetClipHolder(sourceObj, clip);
			if(soundHolder != null)
				playSame = true;
		}
		
		if(soundHolder == null)
		{
            // The holder spawns at the origin; PlayAudioAtPoint moves it afterwards.
            soundHolder = PoolManager.Pools["Particles"].Spawn(audioObjectPrefab, Vector3.zero, Quaternion.identity);
			if(soundHolder && clip)
				soundHolder.name = string.Format("Audio:{0}", clip.name);
		}

        if (soundHolder != null)
        {
            float vol = 0;
			bool mut = false;
			switch(type)
			{
				case SoundType.Music:
					vol = this.volume.music;
					mut = mute.music;
					break;
				case SoundType.Sfx:
					vol = this.volume.sfx;
					mut = mute.sfx;
					break;
				case SoundType.Voice:
					vol = this.volume.voice;
					mut = mute.voice;
					break;
			}
            // The Track keeps the raw clip volume and the total from the same formula as
            // SetVolume, plus the category's current mute flag.
            Track trackData = new Track(sourceObj, soundHolder, type, clip, volume, volume * vol * this.volume.global, loop, mut);
            if (PlayAudioEvent != null)
                PlayAudioEvent(trackData);
            if (!playSame)
            	_playList.Add(trackData);
        }
		
        return soundHolder;
    }

	public Transform PlayAudio(SoundType type, AudioClip clip, float volume, bool loop, bool allowClone)
    {
        return PlayAudio(type, clip, _transform, volume, loop, allowClone);
    }

    public Transform PlayAudio(SoundType type, AudioClip clip, Transform sourceObj, bool loop, bool allowClone)
    {
        return PlayAudio(type, clip, sourceObj, 1, loop, allowClone);
    }
    
	public Transform PlayAudio(SoundType type, AudioClip clip, Transform sourceObj, float volume, bool loop)
    {
        return PlayAudio(type, clip, sourceObj, volume, loop, false);
    }

	public Transform PlayAudio(SoundType type, AudioClip clip, bool loop, bool allowClone)
    {
        return PlayAudio(type, clip, _transform, 1, loop, allowClone);
	}

    public Transform PlayAudio(SoundType type, AudioClip clip, float volume, bool loop)
    {
        return PlayAudio(type, clip, _transform, volume, loop, false);
    }

    public Transform PlayAudio(SoundType type, AudioClip clip, Transform sourceObj, bool loop)
    {
        return PlayAudio(type, clip, sourceObj, 1, loop, false);
    }
	
	public Transform PlayAudio(SoundType type, AudioClip clip, bool loop)
	{
		return PlayAudio(type, clip, _transform, 1, loop, false);
	}
	
	public Transform PlayAudio(SoundType type, AudioClip clip, Transform sourceObj)
	{
		return PlayAudio(type, clip, sourceObj, 1, false, false);
	}
	
	public Transform PlayAudio(SoundType type, AudioClip clip)
	{
		return PlayAudio(type, clip, _transform, 1, false, false);
	}

	// Plays audio at a point... creates an object at that point and removed once played
    public Transform PlayAudioAtPoint(SoundType type, AudioClip clip, bool loop, bool allowClone, Vector3 point)
    {
        // The manager's own transform is used as the source object.
        Transform soundObject = PlayAudio(type, clip, loop, allowClone);
        if(soundObject)
        	soundObject.position = point;
        return soundObject;
    }
	
	public Transform PlayAudioAtPoint(SoundType type, AudioClip clip, Vector3 point)
    {
        return PlayAudioAtPoint(type, clip, false, false, point);
    }
    
	public Transform PlayOneAudio(SoundType type, AudioClip clip, Transform sourceObj, float volume)
	{
		// Any track from this source blocks playback, whatever its clip or type.
		if(!IsObjectInPlayList(sourceObj))	// Only play audio if not already playing from this source object
			return PlayAudio(type, clip, sourceObj, volume, false, false);
		return null;
	}

	public Transform PlayOneAudio(SoundType type, AudioClip clip, float volume)
	{
		return PlayOneAudio(type, clip, _transform, volume);
	}

	public Transform PlayOneAudio(SoundType type, AudioClip clip, Transform sourceObj)
	{
		return PlayOneAudio(type, clip, sourceObj, 1);
	}
	
	public Transform PlayOneAudio(SoundType type, AudioClip clip)
	{
		return PlayOneAudio(type, clip, _transform, 1);
	}

	public Transform DoAudio(SoundType type, AudioClip clip, Transform sourceObj, float volume)
	{
		// Starts the clip if this source is not playing it. Otherwise it only rescales the volume
		// of the existing holder's AudioSource.
		Transform soundHolder = GetClipHolder(sourceObj, clip);
		if(soundHolder == null)
		{// Start new audio since one was not found
			soundHolder = PlayAudio(type, clip, sourceObj, volume, false, false);
		}
		else
		{// Update audio volume of existing
			soundHolder.audio.volume = volume * GetVolume(type) * this.volume.global;
		}
		return soundHolder;
	}

	public Transform DoAudio(SoundType type, AudioClip clip, float volume)
	{
		return DoAudio(type, clip, _transform, volume);
	}

	public Transform DoAudio(SoundType type, AudioClip clip, Transform sourceObj)
	{
		return DoAudio(type, clip, sourceObj, 1);
	}
	
	public Transform DoAudio(SoundType type, AudioClip clip)
	{
		return DoAudio(type, clip, _transform, 1);
	}

	public Transform StopAudio(AudioClip clip, Transform sourceObj)
	{
		Transform soundHolder = GetClipHolder(sourceObj, clip);
		// When no holder matches, this passes null and returns null without raising an event.
		return StopAudio(soundHolder);
	}

	public Transform StopAudio(AudioClip clip)
	{
		return StopAudio(clip, _transform);
	}

	// Stop audio, make sure to pass clone not clip, clone was returned by PlayAudio
	public Transform StopAudio(Transform soundObj)
	{
		// Removes every entry using this holder. The event is raised even if no entry matched.
		if(soundObj != null)
		{
			for(int i = _playList.Count - 1; i >= 0; i--)
			{
				if(_playList[i].soundHolder == soundObj)
					_playList.RemoveAt(i);
			}
			if(StopAudioEvent != null)
				StopAudioEvent((new Transform[]{soundObj}));
		}
		return soundObj;
	}

	/// <summary>
	/// Collects the holders in reverse list order and raises the event only when at least one
	/// matched.
	/// </summary>
	public Transform[] StopAudios(SoundType type, Transform sourceObj)
    {
        List<Transform> results = new List<Transform>();
        for (int i = _playList.Count - 1; i >= 0; i--)
        {
            if (_playList[i].type == type && _playList[i].sourceObj == sourceObj)
            {
                results.Add(_playList[i].soundHolder);
                _playList.RemoveAt(i);
            }
        }
		var res = results.ToArray();
        if (res.Length > 0 && StopAudioEvent != null)
            StopAudioEvent(res);
		return res;
	}

    public Transform[] StopAudios(SoundType type)
    {
        return StopAudios(type, _transform);
    }

	// Get sound holder for a clip from sourceObj if it exists - used to update and stop current audio
	Transform GetClipHolder(Transform sourceObj, AudioClip clip)
	{
		foreach(Track track in _playList)
		{
			if(track.sourceObj == sourceObj && track.clip == clip)
				return track.soundHolder;
		}
		return null;
	}

	// Used by PlayOneAudio to see if audio is already playing from sourceObj 
	public bool IsObjectInPlayList(Transform obj)
	{
		foreach(Track track in _playList)
		{
			if(track.sourceObj == obj)
				return true;
		}
		return false;
	}

	/// <summary>
	/// Loads the clip from Resources on the first request for the joined path and returns the
	/// cached clip on every later one.
	/// </summary>
	public AudioClip GetAudio(string path, string name)
	{
		string res = path + name;
		AudioClip clip = null;
		if(_cache.TryGetValue(res, out clip))
		{
			return clip;
		}
		clip = (AudioClip)Resources.Load(res, typeof(AudioClip));
		_cache.Add(res, clip);
		return clip;
	}

	public AudioClip GetAudio(string name, bool localization)
	{
		// Localized clips get pathAudio as a prefix; otherwise the name is used alone as the
		// Resources path.
		if(localization)
		{
			return GetAudio(pathAudio, name);
		}
		return GetAudio(string.Empty, name);
	}
}
