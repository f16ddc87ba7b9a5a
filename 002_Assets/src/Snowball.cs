/*
 * Grows a snowball as it rolls over surfaces that use its physic material, and breaks it into
 * pooled particles when its Destructible fires. Awake hooks _DestroyAction into
 * Destructible.destroy, sets the size to startSize and calls Resize. OnCollisionStay raises _snow
 * from the ball's spin about Z, and Resize then maps that size onto durability, drop mass,
 * rigidbody mass, collider radius and sprite size. Each matching collision also records an
 * upward-facing contact normal, which turns the death effect.
 */
using System;

using UnityEngine;

[Serializable]
public class Snowball : MonoBehaviour
{
    public float speedScale = 0.1f;

    public float startSize;
    public float endSize;

    public float startMass;
    public float endMass;

    public float startDurability;
    public float endDurability;

    public float startDropMass = 1;
    public float endDropMass = 1;

    public float pickableSize = 0.47f;

    public PhysicMaterial material;

    public Transform dieAnimation;
    public Transform wreckParts;

    protected float _snow;

    protected Transform _transform;
    protected Rigidbody _rigidbody;
    protected PackedSprite _sprite;
    protected Destructible _destructible;
    protected PickableItem _pickableItem;

    protected Vector3 _lastNormal;
    protected bool _destroy;
    protected SphereCollider _collider;
    protected string _materialName;

    /// <summary>
    /// These are the sprite side and collider radius per unit of _snow. The radius is half the
    /// side, so the collider's diameter equals the sprite's side.
    /// </summary>
    [NonSerialized]
    protected static Vector2 _spriteSize = new Vector2(2.421875f, 2.421875f);
    [NonSerialized]
    protected static float _colliderSize = 1.210938f;

    public new void Awake()
    {
        this._transform = this.transform;
        this._rigidbody = this.rigidbody;
        this._sprite = this.GetComponent<PackedSprite>();
        this._pickableItem = this.GetComponent<PickableItem>();
        this._destructible = this.GetComponent<Destructible>();
        this._destructible.destroy = this._DestroyAction;

        this._snow = this.startSize;

        this._collider = this.collider as SphereCollider;
        // Unity names a material instance by appending " (Instance)", so collisions are matched
        // against the instanced copy of this material on other colliders.
        this._materialName = this.material.name + " (Instance)";

        // A ball larger than pickableSize is tagged Immortal at start, and is tagged again
        // whenever it grows past that size.
        if (this._snow > this.pickableSize)
        {
            gameObject.tag = "Immortal";
        }

        Resize();
    }

    protected void _DestroyAction(Collision collision)
    {
        if (collision != null)
        {
            this.GetNormal(collision);
        }

        this._Destroy();
    }

    protected void _Destroy()
    {
        Vector3 position;
        if (this._collider)
            position = this._collider.bounds.center;
        else
            position = this._transform.position;

        // The effect sits one unit further along -z and is turned so its up axis follows the last
        // recorded ground normal.
        var particle = PathologicalGames.PoolManager.Pools["Particles"].Spawn(this.dieAnimation, position + new Vector3(0, 0, -1f), Quaternion.FromToRotation(Vector3.up, this._lastNormal));
        if (particle != null)
        {
            this._collider.enabled = false;

            var ps = particle.GetComponent<PackedSprite>();
            ps.SetSize(this._sprite.width, this._sprite.height);
        }

        if (this.wreckParts != null && this._destructible != null)
        {
            // Parts scale with the current size. With wreckImpulseForce 4 and _snow 0.5, each part
            // gets an impulse of 2 and half its mass, sprite size and collider radius.
            float explosionForce = this._destructible.wreckImpulseForce * this._snow;

            int wreckPartsQuant = this._destructible.wreckPartsQuant;
            for (int i = 0; i < wreckPartsQuant; i++)
            {
                // Random.Range with integers excludes the maximum, so each part gets a
                // whole-degree Z rotation from 0 to 359. The leftward impulse in its local frame
                // then scatters the parts around the plane.
                var wreckPart = PathologicalGames.PoolManager.Pools["Particles"].Spawn(this.wreckParts, position + new Vector3(0, 0, 0), Quaternion.Euler(0, 0, UnityEngine.Random.Range(0, 360)));

                if (wreckPart == null)
                {
                    continue;
                }

                var rb = wreckPart.rigidbody;
                rb.mass *= this._snow;
                rb.AddRelativeForce(explosionForce * Vector3.left, ForceMode.Impulse);
                rb.AddRelativeTorque(explosionForce * Vector3.forward, ForceMode.Impulse);

                var ps = wreckPart.GetComponent<PackedSprite>();
                if (ps != null)
                    ps.SetSize(ps.width * this._snow, ps.height * this._snow);

                // костыль, т.к. обьекто с разным радиусом коллайдера
                var col = wreckPart.GetComponent<SphereCollider>();
                if (col != null)
                {
                    col.radius *= this._snow;
                }
            }
        }
    }

    public new void OnCollisionStay(Collision collision)
    {
        // Growth, and the normal update below, happen only against colliders that use this ball's
        // physic material.
        if (collision.collider.material.name != this._materialName)
            return;

        if (this._snow < this.endSize)
        {
            for (int i = 0; i < collision.contacts.Length; i++)
            {
                // Only the first upward-facing contact counts, so one physics step grows the ball
                // once, however many contacts touch the ground.
                if (collision.contacts[i].normal.y > 0.1f)
                {
                    if (Mathf.Abs(this._rigidbody.angularVelocity.z) > 0.1f)
                    {
                        // Growth follows spin speed: speedScale 0.1, angular velocity 5 and a 0.02
                        // second step add 0.01, capped at endSize.
                        this._snow += Mathf.Abs(Time.deltaTime * this.speedScale * this._rigidbody.angularVelocity.z);
                        if (this._snow > this.endSize)
                            this._snow = this.endSize;

                        if (this._snow > this.pickableSize)
                        {
                            gameObject.tag = "Immortal";
                        }

                        Resize();
                    }
                    break;
                }
            }
        }

        this.GetNormal(collision);
    }

    public void Resize()
    {
        float time;
        // time is how far the size has moved from startSize toward endSize: 0.65 between 0.3 and 1
        // gives 0.5, so every lerped value sits midway. Equal sizes use the end values, and
        // durability is truncated to an int.
        if (this.endSize - this.startSize != 0)
            time = (this._snow - this.startSize) / (this.endSize - this.startSize);
        else time = 1;

        this._destructible.durability = (int)Mathf.Lerp(this.startDurability, this.endDurability, time);
        this._pickableItem.fakeMassOnDrop = Mathf.Lerp(this.startDropMass, this.endDropMass, time);

        this._rigidbody.mass = Mathf.Lerp(this.startMass, this.endMass, time);
        this._collider.radius = Snowball._colliderSize * this._snow;
        this._sprite.SetSize(Snowball._spriteSize.x * this._snow, Snowball._spriteSize.y * this._snow);
    }

    /// <summary>
    /// Applies the start values with null checks instead of the references cached in Awake, so it
    /// can run before Awake has cached anything.
    /// </summary>
    public void ResizeEditor()
    {
        if (this.rigidbody != null)
            this.rigidbody.mass = this.startMass;
        if (this.collider != null)
            (this.collider as SphereCollider).radius = Snowball._colliderSize * this.startSize;

        var ps = GetComponent<PackedSprite>();
        if (ps != null)
            ps.SetSize(Snowball._spriteSize.x * this.startSize, Snowball._spriteSize.y * this.startSize);

        var destructible = this.GetComponent<Destructible>();
        if (destructible != null)
            destructible.durability = (int)this.startDurability;
    }

    public void GetNormal(Collision collision)
    {
        // When no contact faces upward, the previous _lastNormal is kept.
        for (int i = 0; i < collision.contacts.Length; i++)
            if (collision.contacts[i].normal.y > 0.1f)
            {
                this._lastNormal = collision.contacts[i].normal;
                break;
            }
    }
}
