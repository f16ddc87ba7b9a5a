/*
 * Runs one level's rules. Awake counts prey, and Start builds invisible bounding colliders and a
 * checkpoint trigger. Each frame, Update ticks the timer and decays noise. It schedules failure
 * through Invoke when the noise alarm outlasts alarmTimeout or the timer passes -1, and schedules
 * a win when every prey is caught. Messenger messages update the score, the caught and total
 * counts, and the checkpoint line. Both outcome handlers pause the game, stop the level audio and
 * send the result message.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
[AddComponentMenu("Black Fox/Managers/Level Manager")]
public class LevelManager : MonoBehaviour {
	[System.NonSerialized]
	public static float noiseCostScore=-200;
	/// <summary>
	/// Points per second of time used in the star thresholds of CalculateStar.
	/// </summary>
	[System.NonSerialized]
	public static float timeCostScore=10;
	
	public Rect	 bounds=new Rect();
	public float zPosition=50;
	public float checkpointHeight=0;
	public int	 timeForLevel=60;
	public bool	 useLevelTimer=true;
	public Color daylightColor=Color.gray;
	public AudioClip	levelMusic;
	public AudioClip	timeLowSound;
	
	public int	fakeTargets=0;
	[HideInInspector]public float noiseSummary=0;
	public int	starThisGame=0;
	
	[HideInInspector]public int		score=0;
	
	[HideInInspector]public uint	bestStar=0;
	[HideInInspector]public uint	bestScore=0;
	
	public float fixedNoise=0;
	public bool	 isNoise=true;
	
	public bool isFrozen=false;
	public float frozenSpeed=0;
	
	public bool isCalcNoisePenalty=false;
	
	public float alarmTimeout=1;
	public bool autoCalculateCostStar = true;
	public Star starScore;
	
	
	private float _noise=0;
	private float _frozen=0;
	private float _velocityForNoise;
	private float alarmTimeoutTimer=0;
	private bool isAlarm=false;

	private float boundThickness=5;
	private int totalChickens=0;
	private int catchChickens=0;
	private float currentTime=0;
	public GameObject checkpointPrefab;

	private GameObject checkpointLine;

	private bool _isFailNow;
	private bool _isWinNow;
	private string _failReasons;
	private bool isTimeLow=false;

	public float maxScoreFromPrey=0;

	public void Awake () {
		// The win needs catchChickens to reach this total, which includes fakeTargets that have no
		// Prey-tagged object. _frozen starts at 1.
		totalChickens=GameObject.FindGameObjectsWithTag("Prey").Length+fakeTargets;
		catchChickens=0;
		currentTime=timeForLevel;
		_frozen=1.0f;
		Messenger.instance.Listen("hunt",this);
	}

	public void Start () {
		// Best stars and score are read from the saved record of the target location and level.
		bestStar = Managers.GetApp().GetStarCount(Managers.GetApp().GetNameLocationByNumber(Managers.GetApp().targetLoadLocationNum), Managers.GetApp().targetLoadLevelNum);
		bestScore = (uint)Managers.GetApp().GetScoreBest(Managers.GetApp().GetNameLocationByNumber(Managers.GetApp().targetLoadLocationNum), Managers.GetApp().targetLoadLevelNum);
		CalculateStar();
		
		Messenger.instance.Listen("level",this);

		// Four colliders, each boundThickness thick, sit just outside the edges and are lengthened
		// by 2×thickness so the corners overlap. With bounds x 0..100 and y 0..60, the left
		// collider is centred at (-2.5, 30) with size 5×70.
		string prefabName= "Bound";
		GameObject parent = new GameObject("Bounds");
		parent.transform.position=new Vector3(parent.transform.position.x, parent.transform.position.y, zPosition);
	
		GameObject boundL = Instantiate(Resources.Load(prefabName)) as GameObject;
		boundL.name="LeftBound";
		boundL.transform.parent=parent.transform;
		boundL.transform.localPosition=new Vector3(bounds.xMin-boundThickness*0.5f, bounds.y+bounds.height*0.5f, 0);
		(boundL.GetComponent(typeof(BoxCollider)) as BoxCollider).size=new Vector3(boundThickness, bounds.height+boundThickness*2, boundThickness);

		GameObject boundR = Instantiate(Resources.Load(prefabName)) as GameObject;
		boundR.name="RightBound";
		boundR.transform.parent=parent.transform;
		boundR.transform.localPosition=new Vector3(bounds.xMax+boundThickness*0.5f, bounds.y+bounds.height*0.5f, 0);
		(boundR.GetComponent(typeof(BoxCollider)) as BoxCollider).size=new Vector3(boundThickness, bounds.height+boundThickness*2, boundThickness);
		
		GameObject boundTop = Instantiate(Resources.Load(prefabName)) as GameObject;
		boundTop.name="TopBound";
		boundTop.transform.parent=parent.transform;
		boundTop.transform.localPosition=new Vector3(bounds.xMin+bounds.width*0.5f, bounds.yMax+boundThickness*0.5f, 0);
		(boundTop.GetComponent(typeof(BoxCollider)) as BoxCollider).size=new Vector3(bounds.width+boundThickness*2, boundThickness, boundThickness);
		
		GameObject boundBottom = Instantiate(Resources.Load(prefabName)) as GameObject;
		boundBottom.name="BottomBound";
		boundBottom.transform.parent=parent.transform;
		boundBottom.transform.localPosition=new Vector3(bounds.xMin+bounds.width*0.5f, bounds.yMin-boundThickness*0.5f, 0);
		(boundBottom.GetComponent(typeof(BoxCollider)) as BoxCollider).size=new Vector3(bounds.width+boundThickness*2, boundThickness, boundThickness);
		
		// The checkpoint box spans checkpointHeight to yMax. With y 0..60 and checkpointHeight 20,
		// it is centred at y 40 and 40 tall.
		GameObject checkpointBound = Instantiate(Resources.Load("Checkpoint")) as GameObject;
		checkpointBound.transform.parent=parent.transform;
		checkpointBound.transform.localPosition=new Vector3(bounds.xMin+bounds.width*0.5f, checkpointHeight+(bounds.yMax-checkpointHeight)*0.5f, 0);
		(checkpointBound.GetComponent(typeof(BoxCollider)) as BoxCollider).size=new Vector3(bounds.width, bounds.height-(checkpointHeight-bounds.yMin), boundThickness);
		
		// The line marks checkpointHeight and stays hidden until a Prey is caught.
		checkpointLine=Instantiate(checkpointPrefab) as GameObject;
		checkpointLine.transform.position=new Vector3(checkpointLine.transform.position.x, checkpointHeight, checkpointLine.transform.position.z);
		checkpointLine.SetActive(false);
	}

	public void Update () {
		if(Application.isLoadingLevel) return;
		
		if(!_isFailNow && !_isWinNow) {
			
			if(useLevelTimer) currentTime-=Time.deltaTime;
			// Fires once below 9 seconds: music is halved and the warning plays if one is
			// assigned.
			if(useLevelTimer && !isTimeLow && currentTime < 9f) {
				if(timeLowSound!=null) {
					Managers.GetSound().SetRelativeVolume(SoundType.Music, 0.5f);
					Managers.GetSound().PlayAudio(SoundType.Sfx, timeLowSound);
				}
				isTimeLow=true;
			}
			
			if(isFrozen && _frozen > 0) _frozen-=frozenSpeed*Time.deltaTime;
			if(isNoise) {
				// Noise eases toward 0 over about a second and snaps to 0 below 0.01.
				_noise=Mathf.SmoothDamp(_noise, 0, ref _velocityForNoise, 1);
				if(_noise < 0.01f) _noise=0;
			}
			
			// Hysteresis: the alarm turns on at noise 1 and off only below 0.8. The noise getter
			// never drops below fixedNoise, so fixedNoise of 1 or more keeps the alarm on.
			if(isNoise && noise>=1f) {
				isAlarm=true;
				if(alarmTimeoutTimer >= alarmTimeout && !_isFailNow) {
					_isFailNow=true;
					_failReasons="noise";
					Invoke("FailInvoke_Handler", 1);
				}
			} else if(isNoise && noise < 0.8f) {
				isAlarm=false;
			}
			
			if(isAlarm) alarmTimeoutTimer+=Time.deltaTime;
			else alarmTimeoutTimer=0;
			
			// Failing at -1 rather than 0 lets GetCurrentTime show 0 for about a second first.
			if(useLevelTimer && currentTime <= -1 && !_isFailNow) {
				_isFailNow=true;
				_failReasons="timeout";
				Invoke("FailInvoke_Handler", 0);
			}
		}
		
		// This check is outside the guard. A catch during the delay cancels a pending failure and
		// wins instead.
		if(!_isWinNow && catchChickens==totalChickens) {
			CancelInvoke("FailInvoke_Handler");
			_isWinNow=true;
			Invoke("WinInvoke_Handler", 1);
		}
	}
	
	protected virtual void WinInvoke_Handler() {
		PrepareForFinishScreen();
		Managers.GetAss().ReactOnWin();
		new MessageOnLevelSuccess();
	}
	
	protected  virtual void FailInvoke_Handler() {
		PrepareForFinishScreen();
		Managers.GetAss().ReactOnFail();
		new MessageOnLevelFail(_failReasons);
	}
	
	protected virtual void PrepareForFinishScreen() {
		Managers.GetApp().PauseGame();
		Managers.GetSound().StopAudio(levelMusic);
		Managers.GetSound().StopAudio(timeLowSound);
	}

	/// <summary>
	/// Thresholds are prey score plus time bonuses. With timeCostScore 10 and prey total 500, they
	/// are 600, 700 and 790.
	/// </summary>
	public virtual void CalculateStar() {
		maxScoreFromPrey = ScoreItem.scoreSummary;
		if(autoCalculateCostStar) {
			starScore.n3=29*timeCostScore+maxScoreFromPrey;
			starScore.n2=20*timeCostScore+maxScoreFromPrey;
			starScore.n1=10*timeCostScore+maxScoreFromPrey;
		}
	}

	public virtual void OnDrawGizmos() {
		Gizmos.color=Color.green;
		Vector3 leftTop=new Vector3(bounds.xMin, bounds.yMax, zPosition);
		Vector3 leftDown=new Vector3(bounds.xMin, bounds.yMin, zPosition);
		Vector3 rightTop=new Vector3(bounds.xMax, bounds.yMax, zPosition);
		Vector3 rightDown=new Vector3(bounds.xMax, bounds.yMin, zPosition);
		Gizmos.DrawLine(leftTop, leftDown);
		Gizmos.DrawLine(leftDown, rightDown);
		Gizmos.DrawLine(rightDown, rightTop);
		Gizmos.DrawLine(rightTop, leftTop);
		
		Gizmos.color=Color.magenta;
		Vector3 leftCheckP=new Vector3(bounds.xMin, checkpointHeight, zPosition);
		Vector3 rightCheckP=new Vector3(bounds.xMax, checkpointHeight, zPosition);
		Gizmos.DrawLine(leftCheckP, rightCheckP);
	} 
	
	public virtual int GetTotalChickens() {return totalChickens;}
	public virtual int GetCatchChickens() {	return catchChickens;}
	public virtual float GetCurrentTime() {	return (currentTime <= 0) ? 0 : currentTime;}
	public virtual int GetTimeForLevel() {			return timeForLevel;}
	/// <summary>
	/// Reads are clamped to fixedNoise..1.5, and writes are ignored when isNoise is off. Only
	/// increases add to noiseSummary.
	/// </summary>
	public virtual float noise { 
		get { return Mathf.Clamp(_noise, fixedNoise, 1.5f);} 
		set {
			if(isNoise && _noise != value) {
				if(value-_noise > 0) noiseSummary+=(value-_noise);
				_noise=value;
			}
		}
	}
	/// <summary>
	/// Writes, including the += from _OnTemperature, are clamped to 0..1.
	/// </summary>
	public virtual float frozen { 
		get { return _frozen;} 
		set { _frozen=Mathf.Clamp01(value);	}
	}
	
	[Serializable]
	public class Star {
		public float n1;
		public float n2;
		public float n3;
	}
	
	/// <summary>
	/// Counts a catch without checking the tag, which is how targets other than Prey can reach the
	/// total.
	/// </summary>
	public virtual void _OnTriggerZoneEnter(MessageOnTriggerZoneEnter msg) {
		catchChickens++;
		score=(int)(score+msg.score);
	}
	
	/// <summary>
	/// Only Prey-tagged objects count as catches, but every scored object adds its score.
	/// </summary>
	public virtual void _OnScorePrey(MessageOnScorePrey msg) {
		if(msg.prey.tag=="Prey") {
			catchChickens++;
			Managers.GetAchi().AddAchi("catch");
		}
		score=(int)(score+msg.score);
		checkpointLine.SetActive(false);
	}
	
	public virtual void _OnScore(MessageOnScore msg) {
		score=(int)(score+msg.score);
	}
	
	public virtual void _OnCatchPrey(MessageOnCatchPrey msg) {
		if(msg.prey && msg.prey.tag=="Prey")checkpointLine.SetActive(true);
	}
	
	public virtual void _OnDropPrey(MessageOnDropPrey msg) {
		if(msg.prey && msg.prey.tag=="Prey")checkpointLine.SetActive(false);
	}
	
	/// <summary>
	/// Lowering the total keeps the win reachable after a prey dies.
	/// </summary>
	public virtual void _OnDiePrey(MessageOnDiePrey msg) {
		totalChickens--;
		Managers.GetAchi().AddAchi("diePrey");
	}
	
	public virtual void _OnCompleteLoadLevel(MessageOnCompleteLoadLevel msg) {
		Dictionary<string, string> logEventParameters = new Dictionary<string, string>();
		// The level is logged as "location-level", for example "2-5".
		logEventParameters.Add("level", Managers.GetApp().targetLoadLocationNum+"-"+Managers.GetApp().targetLoadLevelNum);
		FlurryPlugin.LogEventWithParameters("levelStart", logEventParameters, false);
		
		Managers.GetSound().PlayAudio(SoundType.Music,levelMusic, true);
	}
	
	public virtual void _OnLevelSuccess(MessageOnLevelSuccess msg) {
		uint loadLocationNumber=Managers.GetApp().targetLoadLocationNum;
		uint loadLevelNumber=Managers.GetApp().targetLoadLevelNum;
		Dictionary<string, string> logEventParameters = new Dictionary<string, string>();
		logEventParameters.Add("level", loadLocationNumber+"-"+loadLevelNumber);
		logEventParameters.Add("controls", Managers.GetApp().GetControlName());
		FlurryPlugin.LogEventWithParameters("levelComplete", logEventParameters, false);
		
		// On a location's last level, an unlock event is logged when the next location number
		// exceeds 1 and IsLockLocation returns true for it.
		if (Managers.GetApp().IsEndLocationLevels(loadLocationNumber, loadLevelNumber)) {
			uint nextLocation = Managers.GetApp().GetNextLocationNum(loadLocationNumber, loadLevelNumber);
			if (nextLocation>1 && Managers.GetApp().IsLockLocation(nextLocation))
				FlurryPlugin.LogEvent("unlockedEpisode"+nextLocation, false);
		}
	} 
	
	public virtual void _OnTemperature(MessageOnTemperature msg) {
		frozen+=msg.temperature;
	}
}
