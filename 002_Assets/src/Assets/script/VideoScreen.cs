/*
 * Plays the intro video on the menu screen and ends it on a timer, a tap or click, or a real-time
 * deadline. _OnPlayMovie sets PLAY and schedules DelayedStopMovie, while Update may cancel that
 * timer and create a stop message, which _OnStopMovie turns into STOP.
 */
using System;
using UnityEngine;

[System.Serializable]
public class VideoScreen : MonoBehaviour {

	public string path;
	
	public enum VideoState{UNKNOWN=0, PLAY, STOP}
	/// <summary>
	/// Compared against Time.realtimeSinceStartup in seconds; the default int.MaxValue keeps that
	/// deadline from ever firing.
	/// </summary>
	[HideInInspector] public float endTime = int.MaxValue;
	[HideInInspector] public VideoState state = VideoState.UNKNOWN;

	public int duration;
	
	private AudioClip menuMusic;
	public void Awake()
	{	
		path = GUIManager2.GetGUI().introVideo.name;
		duration = GUIManager2.GetGUI().introVideo.duration;
	}
	
	public void Start ()
	{
		Messenger.instance.Listen("level", this);
	}

	public void Update()
	{
		if ( state == VideoState.PLAY ) {
			if ( Input.touchCount > 0 || Input.GetMouseButtonDown (0))
			{
				// Cancelling first keeps the timer from creating a second stop message later.
				CancelInvoke("DelayedStopMovie");
				new MessageOnStopMovie();
			}    
			else if ( Time.realtimeSinceStartup > endTime)
			{
				CancelInvoke("DelayedStopMovie");
				new MessageOnStopMovie();
			}
		}
	}
	
	//функция отложенного вызова события об остановке видео		
	protected virtual void DelayedStopMovie()
	{
		D.Log("DelayedStopMovie ..ok");
		new MessageOnStopMovie();
	}
	
	public virtual void _OnPlayMovie(MessageOnPlayMovie msg)
	{
		if ( !Helpers.IsLevel("menu_screen") )
			return;
		
		D.Log("StartMovie ..ok. Video was started");
		state = VideoState.PLAY;
		Helpers.PlayVideo(path, Color.black);
		// Invoke treats duration as seconds, so 30 fires the stop 30 seconds after playback
		// starts.
		Invoke("DelayedStopMovie", duration);
	}
	
	public virtual void _OnStopMovie(MessageOnStopMovie msg)
	{
		if ( !Helpers.IsLevel("menu_screen") )
			return;
		
		D.Log("StopMovie ..ok. Video was stopped");
		state = VideoState.STOP;
	}
}
