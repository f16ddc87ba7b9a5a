/*
 * On contact with an object tagged Fox, creates a prick message from the first contact's normal
 * and the impact speed, and can also record the bee achievement.
 */
using System;

using UnityEngine;

using UObject = UnityEngine.Object;

[Serializable]
[AddComponentMenu("Black Fox/Game/Sharp Object")]
public class SharpObject : MonoBehaviour
{
    public bool checkOnCollisionStay;
    public bool isCheckAchievementBee;

    public new void OnCollisionEnter(Collision c)
    {
        GameObject go = c.gameObject;
        if (go.tag == "Fox")
        {
            new MessageOnPrick(c.contacts[0].normal, c.relativeVelocity.magnitude);
            // The achievement is added again on each qualifying hit, including repeated stay
            // calls.
            if (this.isCheckAchievementBee == true)
                Managers.GetAchi().AddAchi("beeCatch");
        }

    }

    public new void OnCollisionStay(Collision c)
    {
        // When enabled, contact that continues repeats the prick on every physics step it lasts.
        if (this.checkOnCollisionStay)
            OnCollisionEnter(c);
    }
    public new void Main() { }
}
