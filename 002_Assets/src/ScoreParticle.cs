/*
 * Destroys the object it sits on half a second after it wakes, so it exists only as a brief
 * effect.
 */
using System;

using UnityEngine;

using UObject = UnityEngine.Object;

[Serializable]
[AddComponentMenu("Black Fox/Game/Score Particle")]
public class ScoreParticle : MonoBehaviour
{
    private GameObject thisGameObject;

    public new void Awake()
    {
        this.thisGameObject = gameObject;
        UObject.Destroy(this.thisGameObject, .5f);
    }


    public new void Main() { }
}
