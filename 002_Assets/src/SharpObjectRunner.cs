/*
 * Creates a prick message from the first contact normal and the impact speed when an object tagged
 * Fox collides with this one.
 */
using System;

using UnityEngine;

using UObject = UnityEngine.Object;

[Serializable]
public class SharpObjectRunner : MonoBehaviour
{
    public bool checkOnCollisionStay;

    public SharpObjectRunner() { }

    public void OnCollisionEnter(Collision c)
    {
        var go = c.gameObject;
        if (go.tag == "Fox")
            new MessageOnPrick(c.contacts[0].normal, c.relativeVelocity.magnitude);

    }

    public void OnCollisionStay(Collision c)
    {
        // When enabled, the prick is repeated on every physics step while the contact lasts.
        if (this.checkOnCollisionStay)
            OnCollisionEnter(c);
    }
}
