/*
 * Runs a three-state propeller: idle, then start, which plays the start animation and switches to
 * fly when it completes, then fly, which loops the rotate animation. Stopping is allowed only from
 * fly. While flying, each trigger contact places a pooled spark at a computed edge point and plays
 * a sound. Update despawns the spark once its time to live runs out.
 */
using System;
using PathologicalGames;
using UnityEngine;

/**
 * Класс для работы с пропеллером (вращается, высекает искры и т.д.)
 */
[AddComponentMenu("Black Fox/Game/Propeller Handler")]
[Serializable]
public class PropellerHandler : MonoBehaviour
{
	public Sounds sounds;
	
	public Transform spark;
	public float sparkYDelta = 0.2f;
	public float speedRotate = 1;
	private float speedRotateValue = 1;
	private float spVelocity;

    private Transform thisTransform;
    private Collider thisCollider;
    private SoundObject soundObject;
    private PackedSprite sprite;
	
	private float _sparkTTLMax	= 0.15f;
	private float _sparkTTL		= 0;
	
	private Transform _sparkTransform;
	private GameObject _sparkGameObject;
	
	private State state;

    #region Mono
    public virtual void Awake()
    {
        thisTransform = transform;
        thisCollider = collider;
        soundObject = GetComponent<SoundObject>();
        sprite = GetComponent<PackedSprite>();

        state = State.fly;
    }
	
    public virtual void Update()
    {
        Fly();
   
        // The time to live is renewed on every contact frame, so the spark lasts about 0.15 s past
        // the last contact.
        if (_sparkTTL < 0)
        {
            if(_sparkTransform && _sparkGameObject.activeSelf)
                PoolManager.Pools["Particles"].Despawn(_sparkTransform);
        }
        else
            _sparkTTL -= Time.deltaTime;
    }
    #endregion
	
	#region Utility
	protected virtual void PoseAnim(PackedSprite sprite, string name, int index)
	{
		sprite.PlayAnim(name, index);
		sprite.PauseAnim();
	}
	#endregion
	
	#region Prop
    public virtual void StopRotation()
    {
        if (state != State.fly)
            return;

        state = State.idle;
        sprite.PlayAnim("stop");
    }

    /// <summary>
    /// Instead of playing the stop animation, this poses its last frame and pauses.
    /// </summary>
    public virtual void StopRotationImmediate()
    {
        if (state != State.fly)
            return;

        state = State.idle;
        var anim = sprite.GetAnim("stop");
        PoseAnim(sprite, "stop", anim.GetFrameCount() - 1);
    }

    public virtual void StartRotation()
    {
        if (state != State.idle)
            return;

        state = State.start;
        // The completion callback clears itself, so later animations do not switch the state
        // again.
        sprite.SetAnimCompleteDelegate(delegate { StartRotationComplete(); });
        sprite.PlayAnim("start");
    }

    private void StartRotationComplete()
    {
        sprite.SetAnimCompleteDelegate(null);
        state = State.fly;
    }

    private void Fly()
    {
        if (state != State.fly)
            return;

        sprite.DoAnim("rotate");
    }
	
	public virtual void OnTriggerStay(Collider other)
	{
		if (state != State.fly)
            return;
		
		var pos = GetPositionSpark(thisCollider.bounds.center, other.bounds.center);
		
		// A spark is spawned only when none is active; otherwise the existing one is moved.
		if(!_sparkTransform || _sparkTransform && !_sparkGameObject.activeSelf)
		if(spark)
        {
            _sparkTransform = PoolManager.Pools["Particles"].Spawn(spark, pos, Quaternion.identity);
            _sparkGameObject = _sparkTransform.gameObject;
        }
		
		if(_sparkTransform)
            _sparkTransform.position = pos;
        
        // A zero position means neither raycast hit, so the time to live is cleared and the next
        // Updates despawn the spark.
        if(pos != Vector3.zero)
        {
            if(sounds.spark)
                Managers.GetSound().DoAudio(SoundType.Sfx, sounds.spark, thisTransform);

            _sparkTTL = _sparkTTLMax;
        } 
        else
            _sparkTTL = 0;
	}
	
	/// <summary>
	/// Casts 1-unit rays from the propeller centre, upward only when the other collider is higher,
	/// and sideways toward it. A side hit puts the spark on the side edge, an upper hit puts it on
	/// the top edge, and both put it near the corner (0.9 and 0.6 of the half size). No hit returns
	/// zero. The z value is 0.1 less than the other collider's centre.
	/// </summary>
	private Vector3 GetPositionSpark(Vector3 propeller, Vector3 other)
	{
		float xSign = Mathf.Sign(other.x - propeller.x);
		float ySign = Mathf.Sign(other.y - propeller.y);
		
		var halfSize = thisCollider.bounds.size / 2;
		
		RaycastHit hitX = new RaycastHit();
		RaycastHit hitY = new RaycastHit();
		
		var hX = false;
		var hY = false;
		
		var sparkPos = Vector3.zero;
		
		if(propeller.y < other.y)
			hY = Physics.Raycast(propeller, Vector3.up, out hitY, 1);
		
		if(propeller.x > other.x)
			hX = Physics.Raycast(propeller, Vector3.left, out hitX, 1);
		else			
			hX = Physics.Raycast(propeller, Vector3.right, out hitX, 1);
		
		if(hX && !hY)
			sparkPos = new Vector3(propeller.x + halfSize.x*xSign, propeller.y + sparkYDelta, other.z - 0.1f);
		else if(!hX && hY)
			sparkPos = new Vector3(propeller.x, propeller.y + sparkYDelta + halfSize.y*ySign, other.z - 0.1f);
		else if(hX && hY)
			sparkPos = new Vector3(propeller.x + halfSize.x*xSign*0.9f, propeller.y + sparkYDelta + halfSize.y*ySign*0.6f, other.z - 0.1f);
		
		return sparkPos;
	}
    #endregion
	
	[Serializable]
	public class Sounds
	{
		public AudioClip spark;
	}
	
	[Serializable]
	public enum State
	{
		idle,
		start,
		fly
	}
}
