/*
 * Base component for creatures. Awake caches the object's components into protected fields, and
 * the class offers shared helpers for line-of-sight checks, debug logging, sprite posing and
 * sound. Unity messages are empty virtuals that subclasses override. Overrides of Awake must call
 * base.Awake before using the cached fields.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Black Fox/Game/AI/AI")]
public class AI : MonoBehaviour
{
    [Serializable]
    public enum DirectionType
    {
        left = 0,
        right = 1,
        none = 98,
        random = 99
    };
    
    public bool debug;

    protected AI.DirectionType moveDirection;
    protected AI.DirectionType prevMoveDirection;

    // Components
    protected GameObject thisGameObject;
    protected Transform thisTransform;
    protected Rigidbody thisRigidbody;
    protected Renderer thisRenderer;
    protected Collider thisCollider;
    protected AudioSource thisAudio;
    protected Camera thisCamera;

    protected LevelObject levelObject;
    protected SoundObject soundObject;
    protected ScoreItem scoreItem;
    protected PickableItem pickableItem;
    protected PackedSprite sprite;
    protected CombinedSprite superSprite;
    
    /// <summary>
    /// Optional components such as LevelObject or PackedSprite are null when the object lacks them.
    /// </summary>
    public virtual void Awake(){
        // Components
        thisGameObject = gameObject;
        thisTransform = transform;
        thisRigidbody = rigidbody;
        thisRenderer = renderer;
        thisCollider = collider;
        thisAudio = audio;
        thisCamera = Camera.main;
        
        levelObject = GetComponent(typeof(LevelObject)) as LevelObject;
        soundObject = GetComponent(typeof(SoundObject)) as SoundObject;        
        pickableItem = GetComponent(typeof(PickableItem)) as PickableItem;
        scoreItem = GetComponent(typeof(ScoreItem)) as ScoreItem;
        sprite = GetComponent(typeof(PackedSprite)) as PackedSprite;
        superSprite = GetComponent(typeof(CombinedSprite)) as CombinedSprite;
    }
    
    protected virtual Vector3 GetPosition()
    {
        return thisTransform.position;
    }
    
    /// <summary>
    /// Plays the named animation from index and pauses at once, holding the sprite there.
    /// </summary>
    protected virtual void PoseAnim(PackedSprite sprite, string name, int index)
    {
        sprite.PlayAnim(name, index);
        sprite.PauseAnim();
    }
    
    protected virtual void Trace(string s)
    {
        if(debug){
            D.Log(s);   
        }
    }
    
    /// <summary>
    /// True if LineCast hit something other than the target
    /// </summary>  
    protected virtual bool IsObstacleOnSight(GameObject target)
    {
        // A null target counts as unobstructed.
        if(target == null){
            return false;    
        }

        RaycastHit hit = new RaycastHit();
        Vector3 start = thisCollider.bounds.center;
        Vector3 end = target.collider.bounds.center;
        
        // Only the Physics layer is tested. The line runs between bounds centers, so the target
        // needs a collider.
        bool raycast = Physics.Linecast(start, end, out hit, 1 << (LayerMask.NameToLayer("Physics")));
        
        // No hit, or a hit on the target itself, means clear sight.
        return raycast && hit.transform.gameObject != target;
    }
    
    protected virtual void DoAudio(AudioClip clip)
    {
        // Sound plays only in play state; the Runner variants do the same through ManagersRunner.
        if(Managers.GetApp().isPlay)
            Managers.GetSound().DoAudio(SoundType.Sfx, clip, thisTransform);
    }
    
    protected virtual void PlayAudio(AudioClip clip)
    {
        if(Managers.GetApp().isPlay)
            Managers.GetSound().PlayAudio(SoundType.Sfx, clip, thisTransform);
    }
    
        protected virtual void DoAudioRunner(AudioClip clip)
    {
        if(ManagersRunner.GetApp().isPlay)
            ManagersRunner.GetSound().DoAudio(SoundType.Sfx, clip, thisTransform);
    }
    
    protected virtual void PlayAudioRunner(AudioClip clip)
    {
        if(ManagersRunner.GetApp().isPlay)
            ManagersRunner.GetSound().PlayAudio(SoundType.Sfx, clip, thisTransform);
    }
    
    // Messages shared by FoxAI, FoxAIRunner and AnimalAI (and its species).
    public virtual void Start(){
    }

    public virtual void Update(){
    }

    public virtual void OnCollisionEnter(Collision collision){
    }

    public virtual void OnCollisionStay(Collision collision){
    }

    public virtual void OnCollisionExit(Collision collision){
    }

    public virtual void OnDrawGizmosSelected(){
    }

    public virtual void Main(){
    }
}
