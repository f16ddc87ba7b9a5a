/*
 * Gives the fox character a spoken assistant: voice lines react to the level timer, noise level,
 * prey events and star results, and all of them go through the sound manager on this object's
 * transform. Start builds three countdown triggers only when a "Fox" object exists, and registers
 * with the messenger under "hunt". Update polls the level each frame: it fires the countdown
 * lines, latches and resets the noise reactions, and plays at most one queued voice clip. Nearly
 * every line is skipped while the sound manager already lists this transform as playing, so only
 * one voice reaction is heard at a time.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;


[AddComponentMenu("Black Fox/Managers/Assistant Manager")]
[System.Serializable]
public class Assistant : MonoBehaviour
{
	/// <summary>
	/// Names of voice clips. Each is turned into an AudioClip through Managers.GetSound().GetAudio
	/// when it is needed.
	/// </summary>
	[System.Serializable]
	public class Sounds
	{
		public string[] success;
		public string[] cheerUp;

		public string catchNextPrey;
		public string catchLastPrey;

		public string[] lostItem;

		public string timeIsUp30;
		public string timeIsUp20;
		public string timeIsUp10;

		public string gotOneStar;
		public string gotTwoStars;
		public string gotThreeStars;
		public string[] newHighScore;

		public string madeSomeNoise;
		public string failedByNoise;
		public string stopNoising;

		public string preyInWater;
		public string preyDrowned;		
	}
	public Sounds sounds;

	/// <summary>
	/// One countdown warning. isTimeReached latches after the first trigger, so each warning can
	/// sound at most once per level.
	/// </summary>
	[System.Serializable]
	public class TimeIsUpStruct {
		public float timeLeft;
		public AudioClip track;
		public bool isTimeReached;

		public TimeIsUpStruct(float timeLeft, AudioClip track) {
			this.timeLeft = timeLeft;
			this.track = track;
		}
	}	

	/// <summary>
	/// A queued sound: the clip together with the channel type it plays on.
	/// </summary>
	[System.Serializable]
	public class QInfo {
		public SoundType soundType;
		public AudioClip clip;
		
		public QInfo(SoundType soundType, AudioClip clip) {
			this.soundType = soundType;
			this.clip = clip;
		}
	}

	// Sound que
	protected Queue<QInfo> _queSound = new Queue<QInfo>(); // Some reaction on different events, but only one reaction at the time
	
	/// <summary>
	/// Cached in Awake and passed to every sound call, so the sound manager can tell which object
	/// is playing.
	/// </summary>
	private Transform _transform;

	private FoxAI _foxAI;
	private List<TimeIsUpStruct> _timeIsUp;
	/// <summary>
	/// The real time at which the star voice line ends; ReactOnNewHighScore waits until this
	/// moment.
	/// </summary>
	private float _startTimeForHighScore;

	/// <summary>
	/// Latches so that "made some noise" plays only once until the noise falls back to silence.
	/// </summary>
	private bool _mediumNoiseReached;
	private bool _criticalNoiseReached;
	private float _noise;

	/// <summary>
	/// The clip most recently taken from the queue, so StopSoundVoiceQueue can stop it.
	/// </summary>
	private AudioClip _clipVoice;

	public virtual void Awake()
	{
		_transform = transform;
	}
	
	public virtual void Start()
	{
		GameObject go = GameObject.Find("Fox");
		if (go != null) {		
			_foxAI = go.GetComponent<FoxAI>();

			// The warnings are at 10, 20 and 30 seconds. When the game skips from 30.1 to 9.9 in
			// one frame, all three fire in that same frame.
			_timeIsUp = new List<TimeIsUpStruct>(3);			
			_timeIsUp.Add(new TimeIsUpStruct(10.0f, Managers.GetSound().GetAudio(sounds.timeIsUp10, true)));
			_timeIsUp.Add(new TimeIsUpStruct(20.0f, Managers.GetSound().GetAudio(sounds.timeIsUp20, true)));
			_timeIsUp.Add(new TimeIsUpStruct(30.0f, Managers.GetSound().GetAudio(sounds.timeIsUp30, true)));
		}

		Messenger.instance.Listen("hunt", this);
	}
	
	public virtual void Update()
	{
		// A warning is marked as reached even when something else is playing, so a skipped warning
		// is not played later.
		if (_timeIsUp != null) foreach (TimeIsUpStruct t in _timeIsUp) {
			if (Managers.GetLevel().GetCurrentTime() < t.timeLeft && !t.isTimeReached) {
				t.isTimeReached = true;
				if (_IsPlayVoiceTutorial() == false) {
					Managers.GetSound().PlayOneAudio(SoundType.Voice, t.track, _transform);
				}
			}
		}

		_noise = Managers.GetLevel().noise;
		if (Managers.GetApp().isPause == false) {
			// The checks are not exclusive. At a noise of 0.85 both the medium and the critical
			// reaction run; at 0.1 or below the latches reset.
			if (_noise >= 0.6f) ReactOnMediumNoise();
			if (_noise >= 0.8f) ReactOnCriticalNoise();
			if (_noise <= 0.1f) ReactOnSilence();
		}

		// Only one queued clip starts per frame, and only once this transform is no longer in the
		// sound manager's play list.
		if (_queSound.Count > 0 && _IsPlayVoiceTutorial() == false) {
			QInfo q = _queSound.Dequeue();			
			Managers.GetSound().PlayOneAudio(q.soundType, q.clip, _transform);			
			_clipVoice = q.clip;
		}
	}
	
	/// <summary>
	/// Returns true while the sound manager lists this transform as playing anything. The reaction
	/// methods use it as a gate.
	/// </summary>
	private bool _IsPlayVoiceTutorial()
	{
		return Managers.GetSound().IsObjectInPlayList(_transform);
	}
	
	public virtual void PlaySoundVoiceQueue(AudioClip[] clip)
	{
		if (clip != null) {
			for (int i = 0; i < clip.Length; i++)
				PlaySoundVoiceQueue(clip[i]);
		}
	}
	
	public virtual void PlaySoundVoiceQueue(AudioClip clip)
	{
		if (clip != null)
			_queSound.Enqueue(new QInfo(SoundType.Voice, clip));
	}
	
	/// <summary>
	/// Stops only the last dequeued clip, then drops every clip still waiting.
	/// </summary>
	public virtual void StopSoundVoiceQueue()
	{
		Managers.GetSound().StopAudio(_clipVoice, _transform);
		_queSound.Clear();
	}

	public virtual void ReactOnWin()
	{
		StopSoundVoiceQueue();
	}

	public virtual void ReactOnFail()
	{
		StopSoundVoiceQueue();
	}

	public virtual void ReactOnPreyInWater(GameObject prey)
	{
		// Only prey whose name contains "chicken", ignoring case, gets a voice line.
		if (prey && prey.name.ToLower().Contains("chicken")) {
			if (_IsPlayVoiceTutorial() == false)
				Managers.GetSound().PlayOneAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.preyInWater, true), _transform);
		}
	}

	public virtual void ReactOnPreyDrowned(GameObject prey)
	{
		if (prey && prey.name.ToLower().Contains("chicken")) {
			if (_IsPlayVoiceTutorial() == false)
				Managers.GetSound().DoAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.preyDrowned, true), _transform);
		}
	}

	public virtual void ReactOnCatchFailed(GameObject prey)
	{		
		if (_IsPlayVoiceTutorial() == false)			
			Managers.GetSound().DoAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.cheerUp[UnityEngine.Random.Range(0, sounds.cheerUp.Length)], true), _transform);
	}

	public virtual void ReactOnMediumNoise()
	{
		if (Managers.GetApp().isPause == false && _mediumNoiseReached == false) {
			_mediumNoiseReached = true;

			if (_IsPlayVoiceTutorial() == false)			
				Managers.GetSound().DoAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.madeSomeNoise, true), _transform);
		}
	}

	/// <summary>
	/// Only sets a flag. The matching line ("stop noising") plays later, when ReactOnSilence sees
	/// the noise drop.
	/// </summary>
	public virtual void ReactOnCriticalNoise() {
		_criticalNoiseReached = true;
	}

	public virtual void ReactOnSilence()
	{
		if (_mediumNoiseReached)
			_mediumNoiseReached = false;
		
		if (_criticalNoiseReached) {
			_criticalNoiseReached = false;
			if (_IsPlayVoiceTutorial() == false)
				Managers.GetSound().PlayAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.stopNoising, true), _transform);		
		}
	}

	/// <summary>
	/// A coroutine, so it must be run with StartCoroutine. It cuts off the warning clip, waits half
	/// a second, then plays the failure line.
	/// </summary>
	public virtual IEnumerator ReactOnFailedByNoise()
	{
		Managers.GetSound().StopAudio(Managers.GetSound().GetAudio(sounds.madeSomeNoise, true), _transform);

		yield return StartCoroutine(Helpers.PauseForSeconds(0.5f));
		Managers.GetSound().DoAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.failedByNoise, true), _transform);
	}

	public virtual void ReactOnGetStars()
	{
		AudioClip sound = null;
		if (Helpers.IsLevel("level_1_1", "level_1_2")) {
			// On the two opening levels, Range(6, 8) picks success[6] or success[7], so the
			// success array needs at least eight entries there.
			sound = Managers.GetSound().GetAudio(sounds.success[UnityEngine.Random.Range(6, 8)], true);
		} else {
			int stars = Managers.GetLevel().starThisGame;
			if (stars == 1) sound = Managers.GetSound().GetAudio(sounds.gotOneStar, true);
			else if (stars == 2) sound = Managers.GetSound().GetAudio(sounds.gotTwoStars, true);
			else if (stars == 3) sound = Managers.GetSound().GetAudio(sounds.gotThreeStars, true);
		}

		if (sound) {
			Managers.GetSound().PlayAudio(SoundType.Voice, sound, _transform);
			// Records when this clip will finish, so the high-score line can follow without
			// overlapping it.
			_startTimeForHighScore = Time.realtimeSinceStartup + sound.length;
		}
	}

	public virtual IEnumerator ReactOnNewHighScore()
	{
		if (Helpers.IsLevel("level_1_1", "level_1_2")) yield break;

		// Waits for the rest of the star clip. If ReactOnGetStars found no clip, the stored time
		// is whatever it was before.
		float delta = _startTimeForHighScore - Time.realtimeSinceStartup;
		yield return StartCoroutine(Helpers.PauseForSeconds(delta));
		Managers.GetSound().PlayAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.newHighScore[UnityEngine.Random.Range(0, sounds.newHighScore.Length)], true), _transform);
	}

	public virtual void ReactOnScorePrey()
	{
		// Example: total 5 and caught 4 gives the last-prey line. With 5 and 2, a 0.3 chance check
		// picks the next-prey line; otherwise a random success line plays.
		if (Managers.GetLevel().GetTotalChickens() - Managers.GetLevel().GetCatchChickens() == 1) {
			if (_IsPlayVoiceTutorial() == false)
				Managers.GetSound().PlayAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.catchLastPrey, true), _transform);
		} else if (Managers.GetLevel().GetTotalChickens() > Managers.GetLevel().GetCatchChickens() && Math.IsChanceGained(0.3f)) {
			if (_IsPlayVoiceTutorial() == false)
				Managers.GetSound().PlayAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.catchNextPrey, true), _transform);
		} else if (_IsPlayVoiceTutorial() == false) {
			Managers.GetSound().PlayAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.success[UnityEngine.Random.Range(0, sounds.success.Length)], true), _transform);
		}
	}

	public virtual void _OnDiePrey(MessageOnDiePrey msg)
	{
		ReactOnPreyDrowned(msg.prey);
	}

	public virtual void _OnScorePrey(MessageOnScorePrey msg)
	{
		ReactOnScorePrey();
	}

	public virtual void _OnTriggerZoneEnter(MessageOnTriggerZoneEnter msg)
	{
		ReactOnScorePrey();
	}

	public virtual void _OnDropPrey(MessageOnDropPrey msg)
	{
		// Only drops for the OutOfBounds reason get a lost-item line.
		if (msg.reason == DropReason.OutOfBounds) {			
			if (_IsPlayVoiceTutorial() == false)			
				Managers.GetSound().PlayAudio(SoundType.Voice, Managers.GetSound().GetAudio(sounds.lostItem[UnityEngine.Random.Range(0, sounds.lostItem.Length)], true), _transform);
		}
	}



	/*
	 * This function need for subclasses.
	 */
	public virtual void Main()
	{
	}
}
