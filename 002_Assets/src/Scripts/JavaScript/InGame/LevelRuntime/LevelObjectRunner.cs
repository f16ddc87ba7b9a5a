/*
 * Sizes a sprite's collider to match the sprite and plays hit sounds and smoke on collisions.
 * Awake caches components and loads the shared impact smoke prefab. Start registers with Messenger
 * for "level" messages, applies tiling to a per-object material copy, and schedules Refresh once a
 * second while playing; in the editor outside play mode, Update calls Refresh every frame instead.
 * OnCollisionEnter filters out weak or early hits, picks a clip through ProduceHitSound and spawns
 * pooled smoke at visible contacts. OnDestroy removes the Messenger registration.
 */
using System;

using PathologicalGames;

using UnityEngine;

using UObject = UnityEngine.Object;

[Serializable]
[ExecuteInEditMode]
public class LevelObjectRunner : MonoBehaviour
{
    public bool autoSizeCollider = true;
    public bool useZPosition = true;

    public float zPosition = 50;
    public float zDepth = 1;

    public bool useTilingScale;
    public Vector2 tilingScale = new Vector2(1, 1);
    public bool duplicateMaterial;
    public bool useDaylightColor;

    public float noise = 0.01f;
    public Sounds sounds;
    public float density = 1;
    public bool ignoreWater;
    public float fakeMass = 0;

    [HideInInspector]
    public float originalDensity;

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

    private new Camera camera;

    [NonSerialized]
    private static Transform impactSmoke;

    [NonSerialized]
    private static int objectsWithTexturesNum;

    public void Awake()
    {
        this.thisTransform = this.transform;
        this.thisRigidbody = this.rigidbody;
        this.thisGameObject = this.gameObject;
        this.thisRenderer = this.renderer;

        this.sprite = this.GetComponent<PackedSprite>();
        this.soundObject = this.GetComponent<SoundObject>();

        this.sphereCollider = this.GetComponent(typeof(SphereCollider)) as SphereCollider;
        this.boxCollider = this.GetComponent(typeof(BoxCollider)) as BoxCollider;
        this.capsuleCollider = this.GetComponent(typeof(CapsuleCollider)) as CapsuleCollider;

        this.camera = Camera.main;

        // The prefab is static and shared by all instances, yet each Awake loads it again.
        impactSmoke = (Resources.Load("ImpactSmoke") as GameObject).transform;
        this.originalDensity = this.density;

        // A NoiseContainer is looked up only on a parent whose name contains "container" in any
        // letter case.
        if (this.thisTransform.parent && thisTransform.parent.name.ToLower().Contains("container"))
        {
            this.noiseContainer = thisTransform.parent.GetComponent<NoiseContainer>();
        }
    }

    public void Start()
    {
        Messenger.instance.Listen("level", base.gameObject);

        // Reading renderer.material gives this object its own copy of the material, so this tiling
        // leaves other objects that share the material unchanged.
        if (Application.isPlaying && this.useTilingScale && this.duplicateMaterial)
            this.thisRenderer.material.mainTextureScale = this.tilingScale;
        if (Application.isPlaying)
            this.InvokeRepeating("Refresh", 0, 1);
    }

    public void Update()
    {
        if (Application.isEditor && !Application.isPlaying)
            this.Refresh();
    }

    protected void Refresh()
    {
        if (!enabled)
            return;
        // Collider sizing needs both a Rigidbody here and a PackedSprite in AutoSizeCollider.
        if (this.autoSizeCollider == true && thisRigidbody)
        {
            this.AutoSizeCollider();
        }
    }

    public void OnCollisionEnter(Collision collision)
    {
        var go = collision.gameObject;
        var rb = collision.rigidbody;

        var relativeVelosity = collision.relativeVelocity.magnitude;

        // Ignores hits with a relative speed below 1.4, and every hit in the first 2 seconds after
        // the level loads.
        if (relativeVelosity < 1.4f || Time.timeSinceLevelLoad < 2)
            return;

        if (this.thisGameObject.layer == LayerMask.NameToLayer("Physics"))
            if (go.layer == LayerMask.NameToLayer("Physics") || go.layer == LayerMask.NameToLayer("Fox"))
            {
                var velocity = 0f;
                var velocityGo = 0f;

                if (thisRigidbody)
                    velocity = thisRigidbody.velocity.sqrMagnitude;
                if (rb)
                    velocityGo = rb.velocity.sqrMagnitude;

                // The faster body counts as the striker, so the other body's tag picks the clip. A
                // fast crate landing on an object tagged Ground plays hitGround.
                if (velocity > velocityGo)
                    this.ProduceHitSound(go, relativeVelosity);
                else
                    this.ProduceHitSound(this.thisGameObject, relativeVelosity);

                for (int i = 0, n = collision.contacts.Length; i < n; i++)
                {
                    // Skips contacts with a larger z than this object, then any contact whose
                    // viewport position falls outside the camera's viewport rect.
                    if (collision.contacts[i].point.z > this.thisTransform.position.z)
                    {
                        continue;
                    }
                    if (!this.camera.rect.Contains(this.camera.WorldToViewportPoint(collision.contacts[i].point)))
                    {
                        continue;
                    }
                    PoolManager.Pools["Particles"].Spawn(impactSmoke, collision.contacts[i].point, Quaternion.identity);
                }
            }
    }

    private void ProduceHitSound(GameObject go, float velocity)
    {
        // Ground hits always play hitGround. Other hits need a relative speed of at least 10 and
        // then pick by band: 25 plays hitPower1, 60 plays hitPower2, and 100 or more plays
        // hitPower3.
        if (go.tag == "Ground")
            ManagersRunner.GetSound().DoAudio(SoundType.Sfx, this.sounds.hitGround, this.thisTransform);
        else if (velocity >= 10)
        {
            if (velocity < 40)
                ManagersRunner.GetSound().DoAudio(SoundType.Sfx, this.sounds.hitPower1, this.thisTransform);
            else if (velocity < 100)
                ManagersRunner.GetSound().DoAudio(SoundType.Sfx, this.sounds.hitPower2, this.thisTransform);
            else
                ManagersRunner.GetSound().DoAudio(SoundType.Sfx, this.sounds.hitPower3, this.thisTransform);
        }
    }

    private void Scale()
    {
        Vector3 localScale = this.thisTransform.localScale;
        localScale.x = this.tilingScale.x;
        this.thisTransform.localScale = localScale;
        localScale = this.thisTransform.localScale;
        localScale.y = this.tilingScale.y;
        this.thisTransform.localScale = localScale;
        // sharedMaterial is the material asset itself, so this changes the texture scale for every
        // renderer that uses it.
        this.GetComponent<Renderer>().sharedMaterial.mainTextureScale = this.tilingScale;
    }

    private void AutoSizeCollider()
    {
        if (!this.sprite)
            return;
        // Only the first collider found, in the order sphere, box, capsule, is resized. A sphere
        // takes half the larger side, so a 3 by 5 sprite gives radius 2.5.
        if (this.sphereCollider)
        {
            float r = 0f;
            if (this.sprite.width <= this.sprite.height)
                r = this.sprite.height;
            else
                r = sprite.width;
            sphereCollider.radius = r / 2;
        }
        else if (boxCollider)
            boxCollider.size = new Vector3(this.sprite.width, this.sprite.height, this.zDepth);
        else if (capsuleCollider)
        {
            // The capsule lies along the longer side: a 6 by 2 sprite gives direction 0 (X axis),
            // radius 1 and height 6.
            if (this.sprite.width > this.sprite.height)
            {
                this.capsuleCollider.direction = 0;
                this.capsuleCollider.radius = this.sprite.height / 2;
                this.capsuleCollider.height = this.sprite.width;
            }
            else
            {
                this.capsuleCollider.direction = 1;
                this.capsuleCollider.radius = this.sprite.width / 2;
                this.capsuleCollider.height = this.sprite.height;
            }
        }
    }

    public new void OnDestroy()
    {
        // The null check lets destruction go ahead when no Messenger instance exists.
        if (Messenger.instance != null)
            Messenger.instance.StopListen("level", base.gameObject);
    }

    public void Main() { }

    [Serializable]
    public class Sounds
    {
        public AudioClip hitGround;
        public AudioClip hitPower1;
        public AudioClip hitPower2;
        public AudioClip hitPower3;
    }
}
