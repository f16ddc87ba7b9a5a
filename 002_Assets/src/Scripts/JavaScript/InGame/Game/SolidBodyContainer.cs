/*
 * Tracks transforms that recently disturbed this body, and each entry expires after damageLifeTime
 * seconds through a coroutine, while callers test membership with IsDisturber.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
[AddComponentMenu("Black Fox/Game/Solid Body Container")]
public class SolidBodyContainer : MonoBehaviour
{
    public List<Transform> disturbers;
    public float damageLifeTime;

    public SolidBodyContainer()
    {
        // Default in seconds, and a value set in the Inspector replaces it through serialization.
        this.damageLifeTime = 2;
    }

    public new void Awake()
    {
        this.disturbers = new List<Transform>();
    }

    public bool SetDisturber(Transform disturber)
    {
        // A transform already listed returns false, so its expiry timer is neither restarted nor
        // duplicated.
        if (this.disturbers.Contains(disturber))
            return false;

        this.disturbers.Add(disturber);
        StartCoroutine(this.DelayedRemoveDisturber(disturber));

        return true;
    }

    public bool IsDisturber(Transform disturber)
    {
        return this.disturbers.Contains(disturber);
    }

    IEnumerator DelayedRemoveDisturber(Transform disturber)
    {
        // Example: with the default 2, a transform added at 10 s is dropped at about 12 s.
        yield return new WaitForSeconds(this.damageLifeTime);
        this.disturbers.Remove(disturber);
    }

    public new void Main() { }
}
