/*
 * Flies an enemy in one of several modes chosen by moveOption: looping through waypoints,
 * patrolling a horizontal or vertical line, chasing a target, or climbing out of the level. Start
 * sets up the mode's target, direction and arrival radius. Update then picks a steering point each
 * frame and passes it to MoveToPoint, which accelerates the rigidbody toward it under a speed cap.
 * Collisions go through checkCollider, which reverses line patrols or steps waypoints backward.
 * The static Count rises in Start and falls in OnDestroy.
 */
using UnityEngine;
using System;

[Serializable]
[AddComponentMenu("Black Fox/Game/AI/Bee AI")]
public class BeeAI : AI 
{
    [Serializable]
    public enum Dir{
        Left,
        Right,
        Up,
        Down
    }
    
    [Serializable]
    public class Sounds{
        public AudioClip buzz;
    }
    
    public float speed = 3f;
    public float speedMax = 10f;
    
    public BeeAIOpt moveOption;
    public GameObject target;
    public GameObject[] points;
    
    /// <summary>
    /// Countdown in seconds that only ticks while above -100, so the default -1000 leaves it off; a
    /// positive value switches the bee to MoveInSky once it drops below zero.
    /// </summary>
    public float ttl = -1000;
    [NonSerialized]
    public static int Count;
    
    public Sounds sounds;
    
    private Transform targetTransform;
    private int pointIndex;
    private bool isInSky = true;
    private Dir direction;
    /// <summary>
    /// A waypoint counts as reached when the squared distance is below this value squared.
    /// </summary>
    private float pointRadius;
    /// <summary>
    /// Accumulated horizontal travel, clamped to ±0.01, that decides which way the sprite faces.
    /// </summary>
    private float directionT;
    private Collider topBoundCollider;
    
    public override void Awake()
    {
        base.Awake();
    }
    
    public override void Start()
    {
        Count++;    
        // The default arrival radius scales with the speed cap, e.g. speedMax 10 gives 1 unit.
        pointRadius = speedMax / 10f;
        
        switch(moveOption){
                case BeeAIOpt.ToFox: 
                    target = GameObject.FindWithTag("Fox");
                    break;
                
                case BeeAIOpt.HorizontalLineLeft:
                    direction = Dir.Left;
                    break;

                case BeeAIOpt.HorizontalLineRight:
                    direction = Dir.Right;
                    break;
                
                case BeeAIOpt.VerticalLineUp:
                    direction = Dir.Up;
                    break;

                case BeeAIOpt.VerticalLineDown:
                    direction = Dir.Down;
                    break;
                
                case BeeAIOpt.ToPointsCalibate:
                    // Calibration uses a fixed 100-unit radius, so each waypoint counts as reached
                    // from far away.
                    pointRadius = 100;
                    break;
            }
        
        if(target != null)
            targetTransform = target.transform;
        
        // MoveInSky uses this collider both to pass through the top bound and to detect leaving
        // the level.
        topBoundCollider = GameObject.Find("Bounds/TopBound").collider;
    }
    
    public override void Update()
    {
        if(!Managers.GetApp().isPlay) return;
        
        DoAudio(sounds.buzz);
        
        Vector3 point = new Vector3();
        int nextDir = 0;
        int scaleSign = (int)Mathf.Sign(thisTransform.localScale.x);

        if(ttl > -100) ttl -= Time.deltaTime;
        // Once ttl is between 0 and -100 the mode is overwritten for good.
        if (ttl < 0 && ttl > -100) moveOption = BeeAIOpt.MoveInSky;
        
        sprite.DoAnim("Fly");
        
        if(thisRigidbody.velocity.x != 0)
            directionT += thisRigidbody.velocity.x * Time.deltaTime;
        
        // Facing flips only after travel the other way. From +0.01, velocity -2 over a 0.02 s
        // frame adds -0.04, giving -0.03; this is clamped to -0.01 and scaleSign becomes -1.
        // Because of the clamp, 0.02 units of reverse travel always suffices.
        if(Mathf.Abs(directionT) > 0.01f){
            directionT = Mathf.Clamp(directionT, -0.01f, 0.01f);
            scaleSign = (int)Mathf.Sign(directionT);
        }
        
        Vector3 scale = thisTransform.localScale;
        scale.x = scaleSign;
        thisTransform.localScale = scale;
        
        switch(moveOption){
            case BeeAIOpt.ToPointsCalibate: 
            case BeeAIOpt.ToPoints:
                // A null waypoint stalls the bee, since pointIndex only advances on arrival.
                if(points[pointIndex] != null){
                    
                    point = points[pointIndex].transform.position;                    
                    MoveToPoint(point);
                    
                    if ( ( thisTransform.position - point ).sqrMagnitude < pointRadius*pointRadius ){
                        pointIndex++;
                        if(pointIndex >= points.Length) pointIndex = 0;
                    }
                }
                break;
                
            case BeeAIOpt.HorizontalLineLeft:
            case BeeAIOpt.HorizontalLineRight:
                // Steers at a point 10 units ahead: Left gives nextDir 1 and x - 10, while Right
                // gives x + 10. The point moves with the bee, so it flies on until checkCollider
                // reverses it.
                nextDir = (direction != Dir.Left) ? -1 : 1;
                
                point.x = thisTransform.position.x - 10 * nextDir ;
                point.y = thisTransform.position.y;
                point.z = thisTransform.position.z;
                
                MoveToPoint(point);
                break;
                
            case BeeAIOpt.VerticalLineUp:
            case BeeAIOpt.VerticalLineDown:
                // Same scheme vertically: Down aims at y - 10 and Up at y + 10.
                nextDir = (direction == Dir.Down) ? 1 : -1;
                
                point.x = thisTransform.position.x;
                point.y = thisTransform.position.y - 10 * nextDir ;
                point.z = thisTransform.position.z;

                MoveToPoint(point);
                break;
            
            case BeeAIOpt.ToObject:
            case BeeAIOpt.ToFox:
                
                if(targetTransform != null)
                    MoveToPoint(targetTransform.position);
                break;
            
            case BeeAIOpt.MoveInSky:
                // -1 puts the steering point 10 units above, so the bee climbs.
                nextDir = -1;
                
                point.x = thisTransform.position.x;
                point.y = thisTransform.position.y - 10 * nextDir ;
                point.z = thisTransform.position.z;

                // On the first MoveInSky frame only, the bee moves to depth 52 and stops colliding
                // with the top bound so it can fly through.
                if(isInSky){
                    isInSky = false;
                    levelObject.zPosition = 52;
                    
                    Vector3 pos = thisTransform.position;
                    pos.z = 52;
                    thisTransform.position = pos;
                    
                    if(topBoundCollider) Physics.IgnoreCollision(thisCollider, topBoundCollider, true);
                }
                
                // Above the bound's upper edge the bee destroys itself, and OnDestroy lowers
                // Count.
                if(thisTransform.position.y > topBoundCollider.bounds.max.y){
                    DestroyObject(thisGameObject);    
                }
                
                MoveToPoint(point);
                
                break;
        }
    }
    
    public override void OnCollisionEnter(Collision collision)
    {
        checkCollider(collision.transform.position); 
    }
    
    /// <summary>
    /// If checkCollider reversed the patrol, velocity is zeroed so the turn is immediate instead of
    /// fighting the old momentum.
    /// </summary>
    public virtual void checkColliderTrigger(Vector3 pos)
    {
        Dir dir = direction;
        
        checkCollider(pos);
        
        if(dir != direction)
            thisRigidbody.velocity = Vector3.zero;
    }

    /// <summary>
    /// Line patrols turn away from the contact. A hit at or above sends the bee Down, and one below
    /// sends it Up. A hit to the right sends it Left, and otherwise Right. ToPoints steps back one
    /// waypoint, wrapping from 0 to the last, and other modes ignore contacts.
    /// </summary>
    public virtual void checkCollider(Vector3 pos)
    {
        switch(moveOption){
            
            case BeeAIOpt.VerticalLineUp:
            case BeeAIOpt.VerticalLineDown:
                if(pos.y >= thisTransform.position.y){
                    direction = Dir.Down;
                }else{
                    direction = Dir.Up;
                }
                break;
                
            case BeeAIOpt.HorizontalLineRight:
            case BeeAIOpt.HorizontalLineLeft:
                if(pos.x > thisTransform.position.x){
                    direction = Dir.Left;
                }else{
                    direction = Dir.Right;
                }
                break;
                
            case BeeAIOpt.ToPoints:
                pointIndex--;
                if(pointIndex < 0) pointIndex = points.Length - 1;
                break;
                
            case BeeAIOpt.ToObject:
            case BeeAIOpt.ToFox:
            case BeeAIOpt.MoveInSky:
                break;
        }
    }
    
    /// <summary>
    /// Each call adds speed × deltaTime × 10 toward the point (e.g. speed 3 at 0.02 s adds 0.6),
    /// then caps the speed at speedMax. In chase modes both the acceleration and the cap are scaled
    /// by the app's control sensitivity.
    /// </summary>
    private void MoveToPoint(Vector3 point){
        Vector3 pointDirection = (point - thisTransform.position).normalized;
        float sensitivity;
        float moveBounds;

        switch(moveOption){
            case BeeAIOpt.ToObject:
            case BeeAIOpt.ToFox:
                sensitivity = Managers.GetApp().GetCurrentControlSensitivity();
                break;
            
            default:
                sensitivity = 1f;
                break;
        }
        
        thisRigidbody.velocity += pointDirection * (speed * Time.deltaTime * 10f) * sensitivity;
        moveBounds = speedMax*sensitivity;
        
        // The clamp keeps the direction and trims only the magnitude.
        if(thisRigidbody.velocity.sqrMagnitude > moveBounds*moveBounds)
            thisRigidbody.velocity = thisRigidbody.velocity.normalized * moveBounds;
    }
    
    public virtual void OnDestroy()
    {
        Count--;    
    }
    
    public override void Main(){
    }
}
