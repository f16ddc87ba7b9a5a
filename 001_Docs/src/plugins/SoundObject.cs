using UnityEngine;

// Marks an object that makes sounds through SoundManager2.
public class SoundObject : MonoBehaviour
{
}
