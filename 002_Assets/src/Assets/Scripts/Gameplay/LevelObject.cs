/*
 * Makes a sprite-based physics object size its collider from its PackedSprite and react to
 * collisions with hit sounds, level noise and impact smoke. Awake caches components and the impact
 * smoke prefab. Start registers on the Messenger "level" channel, applies the optional tint and
 * tiling, and in play mode runs Refresh once a second; in the editor outside play mode, Update
 * runs Refresh every frame instead. OnCollisionEnter picks the slower of the two bodies to decide
 * which sound plays and whether this object adds noise.
 */
using System;
using PathologicalGames;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
[AddComponentMenu("Black Fox/Game/Level Object")]
public class LevelObject : MonoBehaviour
{
    public bool autoSizeCollider = true;

    public bool useZPosition = true;
    public float zPosition = 50;
    public float zDepth = 1;

    public bool useTilingScale;
    public Vector2 tilingScale = new Vector2(1, 1);

    public bool duplicateMaterial = false;

    public bool useDaylightColor = false;

    /// <summary>
    /// Noise weight of this object: a qualifying collision adds the average of both objects'
    /// weights times the impact speed to the level noise.
    /// </summary>
    public float noise = 0.01f;
    [Serializable]
    public class Sounds
    {
        public AudioClip hitGround;
        public AudioClip hitPower1;
        public AudioClip hitPower2;
        public AudioClip hitPower3;
    }
    public Sounds sounds;

    public float density = 1;
    /// <summary>
    /// Awake copies density here before anything else can change it.
    /// </summary>
    [HideInInspector]
    public float originalDensity;

    public bool ignoreWater = false;

    public float fakeMass = 0;

    private Transform thisTransform;
    private Rigidbody thisRigidbody;
    private GameObject thisGameObject;
    private Renderer thisRenderer;

    private PackedSprite sprite;
    private SoundObject soundObject;

    private NoiseContainer noiseContainer;

    private SphereCollider sphereCollider;
    private BoxCollider boxCollider;
    private CapsuleCollider capsuleCollider;

    private Camera mainCamera;
    /// <summary>
    /// Shared by all instances and reassigned by every Awake.
    /// </summary>
    [NonSerialized]
    static private Transform impactSmoke;

    [NonSerialized]
    static private int objectsWithTexturesNum;

    public virtual void Awake()
    {
        thisTransform = transform;
        thisRigidbody = rigidbody;
        thisGameObject = gameObject;
        thisRenderer = renderer;

        sprite = GetComponent<PackedSprite>();
        soundObject = GetComponent<SoundObject>();

        sphereCollider = GetComponent(typeof(SphereCollider)) as SphereCollider;
        boxCollider = GetComponent(typeof(BoxCollider)) as BoxCollider;
        capsuleCollider = GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;

        mainCamera = Camera.main;
        // If Resources holds no GameObject named ImpactSmoke, the as-cast yields null and reading
        // transform throws.
        impactSmoke = (Resources.Load("ImpactSmoke") as GameObject).transform;

        originalDensity = density;

        // Only a parent whose name contains "container" (any case) is searched; otherwise
        // noiseContainer stays null and collisions add noise without its approval.
        if (thisTransform.parent && thisTransform.parent.name.ToLower().Contains("container"))
            noiseContainer = thisTransform.parent.GetComponent<NoiseContainer>();
    }

    public virtual void Start()
    {
        Messenger.instance.Listen("level", gameObject);

        // Reading material rather than sharedMaterial gives this renderer its own copy, so other
        // objects using the material are not tinted.
        if (Application.isPlaying && useDaylightColor)
            thisRenderer.material.color = Managers.GetLevel().daylightColor;

        if (Application.isPlaying && useTilingScale && duplicateMaterial)
            thisRenderer.material.mainTextureScale = tilingScale;

        // The first call runs immediately, then once per second.
        if (Application.isPlaying)
            InvokeRepeating("Refresh", 0f, 1f);
    }

    public virtual void Update()
    {
        // ExecuteInEditMode makes this run while editing, so colliders follow sprite size changes
        // without entering play mode.
        if (Application.isEditor && !Application.isPlaying)
            Refresh();
    }

    protected virtual void Refresh()
    {
        if (!enabled)
            return;

        // Objects without a Rigidbody keep their collider size.
        if (autoSizeCollider && thisRigidbody)
            AutoSizeCollider();
    }

    public virtual void OnCollisionEnter(Collision collision)
    {
        float multNoise = 0;
        float objectNoise = 0;

        GameObject go = collision.gameObject;
        Rigidbody otherRigidbody = collision.rigidbody;

        LevelObject otherLevelObject = go.GetComponent<LevelObject>();
        if (otherLevelObject)
            objectNoise = otherLevelObject.noise;

        float vel = collision.relativeVelocity.magnitude;

        // Soft touches below 1.4 relative speed, and all contacts in the first 2 seconds after
        // load, are ignored.
        if (vel < 1.4f || Time.timeSinceLevelLoad < 2)
            return;

        // Only Physics-layer objects hitting Physics or Fox objects react; other layer pairs do
        // nothing.
        if (thisGameObject.layer == LayerMask.NameToLayer("Physics"))
            if (go.layer == LayerMask.NameToLayer("Physics") || go.layer == LayerMask.NameToLayer("Fox"))
            {
                float sqrSpeed = 0;
                float otherSqrSpeed = 0;

                if (thisRigidbody)
                    sqrSpeed = thisRigidbody.velocity.sqrMagnitude;

                if (otherRigidbody)
                    otherSqrSpeed = otherRigidbody.velocity.sqrMagnitude;
                // On equal speeds this object counts as the slower one. Only the slower side adds
                // noise, so a pair of LevelObjects adds it once, not twice.
                if (sqrSpeed <= otherSqrSpeed)
                {
                    ProduceHitSound(thisGameObject, vel);

                    // With a container, noise is added only when SetDisturber accepts the other
                    // transform.
                    if (!noiseContainer || (noiseContainer && noiseContainer.SetDisturber(collision.transform)))
                    {
                        // Example: noise 0.01, other noise 0.03, vel 5 gives (0.04) * 0.5 * 5 =
                        // 0.1. A collider without a LevelObject counts as noise 0.
                        multNoise = (noise + objectNoise) * 0.5f * vel;
                        Managers.GetLevel().noise += multNoise;
                    }
                }
                else
                    ProduceHitSound(go, vel);

                //Impact smoke
                for (int i = 0; i < collision.contacts.Length; i++)
                {
                    // Smoke spawns only at contacts not behind this object on z and inside the
                    // main camera's viewport rect.
                    if (collision.contacts[i].point.z <= thisTransform.position.z)
                        if (mainCamera.rect.Contains(mainCamera.WorldToViewportPoint(collision.contacts[i].point)))
                            PoolManager.Pools["Particles"].Spawn(impactSmoke, collision.contacts[i].point, Quaternion.identity);
                }

            }
    }

    /// <summary>
    /// The Ground tag of the passed object selects hitGround at any speed. Otherwise speeds below
    /// 10 are silent, [10,40) plays hitPower1, [40,100) hitPower2, and 100 or more hitPower3. Clips
    /// and position always come from this component.
    /// </summary>
    private void ProduceHitSound(GameObject go, float velocity)
    {
        if (go.tag == "Ground")
        {
            Managers.GetSound().DoAudio(SoundType.Sfx, sounds.hitGround, thisTransform);
        }
        else
            if (velocity >= 10)
            {
                if (velocity < 40)
                    Managers.GetSound().DoAudio(SoundType.Sfx, sounds.hitPower1, thisTransform);
                else
                    if (velocity < 100)
                        Managers.GetSound().DoAudio(SoundType.Sfx, sounds.hitPower2, thisTransform);
                    else
                        Managers.GetSound().DoAudio(SoundType.Sfx, sounds.hitPower3, thisTransform);
            }
    }


    /// <summary>
    /// Copies tilingScale into localScale x and y. It then sets the texture scale on the shared
    /// material, which changes every renderer using that material.
    /// </summary>
    private void Scale() // with scale tessellation
    {
        float tilX = tilingScale.x;
        Vector3 scale = thisTransform.localScale;
        scale.x = tilX;
        thisTransform.localScale = scale;
        float tilY = tilingScale.y;
        scale = thisTransform.localScale;
        scale.y = tilY;
        thisTransform.localScale = scale;

        renderer.sharedMaterial.mainTextureScale = tilingScale;
    }

    /// <summary>
    /// Picks the first collider found, in the order sphere, box, capsule. Example: a 2x3 sprite
    /// gives a sphere of radius 1.5, a 2x3xzDepth box, or a Y-axis capsule of radius 1 and height
    /// 3.
    /// </summary>
    private void AutoSizeCollider()
    {
        if (!sprite)
            return;

        if (sphereCollider)
        {
            float size;
            if (sprite.width <= sprite.height)
                size = sprite.height;
            else
                size = sprite.width;

            sphereCollider.radius = size / 2;
        }
        else
            if (boxCollider)
                boxCollider.size = new Vector3(sprite.width, sprite.height, zDepth);
            else
                if (capsuleCollider)
                {
                    if (sprite.width <= sprite.height)
                    {
                        // Capsule direction 1 is the Y axis and 0 the X axis, so the capsule's
                        // long side follows the sprite's longer side.
                        capsuleCollider.direction = 1;

                        capsuleCollider.radius = sprite.width / 2;
                        capsuleCollider.height = sprite.height;
                    }
                    else
                    {
                        capsuleCollider.direction = 0;
                        capsuleCollider.radius = sprite.height / 2;
                        capsuleCollider.height = sprite.width;
                    }
                }
    }

    public virtual void OnDestroy()
    {
        // Pairs with the Listen call in Start. The null check lets destruction proceed when the
        // Messenger instance is already gone.
        if (Messenger.instance != null)
            Messenger.instance.StopListen("level", gameObject);
    }
}
