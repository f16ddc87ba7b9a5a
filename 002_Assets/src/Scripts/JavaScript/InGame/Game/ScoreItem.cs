/*
 * Each item adds its score to one static total shared by every item when it wakes.
 */
using System;

using UnityEngine;

[Serializable]
[AddComponentMenu("Black Fox/Game/Score Item")]
public class ScoreItem : MonoBehaviour
{
    [NonSerialized]
    public static float scoreSummary;

    public float score;

    public Transform sparkle;
    public Transform smoke;

    public new void Awake()
    {
        scoreSummary += score;
    }

    public new void OnDestroy()
    {
        // Destroying any single item resets the shared total to zero for all items.
        scoreSummary = 0;
    }

    public new void Main() { }
}
