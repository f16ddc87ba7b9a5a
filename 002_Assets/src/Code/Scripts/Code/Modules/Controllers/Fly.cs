using UnityEngine;

[AddComponentMenu("Black Fox/Game/Balloon Handler")]
[System.Serializable]
public class Fly : MonoBehaviour
{
	//Сила, с которой воздушный шар поднимается вверх
	public float power = 15;
		
	//Значение для предустановленной высоты подвеса шара
	public float thresholdValue = 2;
	
	//Параметр влияющий на скорость возврашения шара в предустановленные пределы thresholdValue
	public float thresholdValuePower = 1;
	
	//Трос креплений между объектом и воздушным шаром
	public GameObject rope;
	
	//Ссылка на код трос креплений
	private Rope ropeComponent;
	
	//Начальное заначение позиции
	private Vector3 startPos;
	
	/// <summary>
	/// Ensures the top bound is ignored just once after the balloon is freed.
	/// </summary>
	private bool checkDisconect;
	
	private GameObject topBounds;

	private GameObject thisGameObject;
	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	private Collider thisCollider;
	
	public virtual void Awake()
	{
		thisGameObject = gameObject;
		thisTransform = transform;
		thisRigidbody = thisGameObject.rigidbody;
		thisCollider = thisGameObject.collider;
		
		if (rope)
			ropeComponent = rope.GetComponent<Rope>();

		startPos = thisTransform.position;
		
		checkDisconect = true;
	}
	
	public virtual void Start()
	{
		topBounds = GameObject.Find("Bounds/TopBound");
	}

	public virtual void FixedUpdate()
	{
		// Once free of the rope, the balloon rises and passes the top bound, and it is destroyed
		// above y 500.
		if (! rope || ropeComponent.isDisconect) {
			// Inside FixedUpdate, Time.deltaTime is the fixed step. For example, 15 * 0.02 = 0.3
			// of velocity per step.
			thisRigidbody.AddForce(new Vector3(0, power * Time.deltaTime, 0), ForceMode.VelocityChange);
			
			if (thisTransform.position.y > 500)
				GameObject.DestroyObject(thisGameObject);
			
			if (checkDisconect == true) {				
				checkDisconect = false;
				if (topBounds)
					Physics.IgnoreCollision(thisCollider, topBounds.collider, true);
			}
		} else {
			thisRigidbody.AddForce(new Vector3(0, power * Time.deltaTime * 10, 0), ForceMode.VelocityChange);
			
			if (thresholdValue > 0) {
				// A spring pulls the balloon toward startPos. startPos trails the balloon so the
				// offset never exceeds thresholdValue. For example, threshold 2 and offset 5 move
				// startPos down by 3, leaving an offset of 2.
				float heightOffset = startPos.y - thisTransform.position.y;
				thisRigidbody.AddForce(new Vector3(0, heightOffset * thresholdValuePower, 0), ForceMode.VelocityChange);
				if (Mathf.Abs(heightOffset) > thresholdValue) startPos.y -= (heightOffset - Mathf.Sign(heightOffset) * thresholdValue);
			}
		}
	}

	/*
	 * This function need for subclasses.
	 */
	public virtual void Main()
	{			
	}
}
