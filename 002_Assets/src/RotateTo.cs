/*
 * Turns the object toward targetPoint every frame between Go and Stop, using world forward as the
 * up vector. Without a targetPoint at Start, Update never rotates it.
 */
using UnityEngine;

[System.Serializable]
public class RotateTo : MonoBehaviour {
	
	public GameObject targetPoint;
	public float speed = 0.5f;
	
	private Transform targetPointTransform;
	private Transform thisTransform;
	
	private bool moving;
	
	public virtual void Start() {
		if (targetPoint != null) {
			targetPointTransform = targetPoint.transform;
			thisTransform = transform;
		}
	}
	public virtual void Update() {
		if (moving && targetPointTransform != null) thisTransform.LookAt(targetPointTransform, Vector3.forward);
	}
	
	public virtual void Go() {moving = true;}
	public virtual void Stop() {moving = false;}
	
}
