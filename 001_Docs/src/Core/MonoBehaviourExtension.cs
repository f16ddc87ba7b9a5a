/*
 * Adds no members; it only passes on MonoBehaviourInput's touch handling.
 */
using UnityEngine;

public class MonoBehaviourExtension : MonoBehaviourInput {
}
