using UnityEngine;
using System.Collections;
using PathologicalGames;

[System.Serializable]
[AddComponentMenu("Black Fox/Game/Destructible Item")]
public class DestructibleRunner : MonoBehaviour
{
	/// <summary>
	/// A durability of 0 or less disables the component in Awake, so it never takes damage or
	/// listens for "physics".
	/// </summary>
	public int durability = 1000;							// Optional PackedSprite may has defined animation 'states'							
	public float initialDestruction;						// if not 0
	public Transform wreckSmoke;							// Object is made from wreckage and smoke-
	public Transform wreckParts;							// if Rigidbody is present
	public int wreckPartsQuant = 5;							// Wreak is splitted into parts (5 by default)
	public float wreckImpulseForce = 5;						// Force of explosion of wreck parts
	public AudioClip wreckSound;
	public bool isExplosive;
	public float explosionRadius = 10;
	public float explosionForce;
	public float destructionNoise;
	public bool ignoreHitDestruct;	
	[HideInInspector]
	public SolidBodyContainer solidBodyContainer;

	[HideInInspector]
	public System.Action<Collision> destroy;

	private Transform thisTransform;
	private Rigidbody thisRigidbody;
	private Collider thisCollider;
	private GameObject thisGameObject;
	private PackedSprite sprite;
	private float destruction;
	private float destructionStep;
	private bool destructed;

    public virtual void Awake ()
	{
		if (durability <= 0)
			this.enabled = false;
		else {

			// инитим переменные
			thisTransform = transform;
			thisRigidbody = rigidbody;
			thisCollider = collider;
			thisGameObject = gameObject;
			sprite = GetComponent<PackedSprite>();

			destruction = 0;
			if(sprite && sprite.GetAnim("states") != null)
				destructionStep = (float)durability / (float)sprite.GetAnim("states").GetFrameCount();
			else
				destructionStep = (float)durability / (float)1;

			destructed = false;

			// A negative part count would spawn nothing anyway; clamping keeps it at 0 or more.
			// The impulse is kept at 1 or more.
			wreckPartsQuant = (int)Mathf.Clamp(wreckPartsQuant, 0, Mathf.Infinity);
			wreckImpulseForce = Mathf.Clamp(wreckImpulseForce, 1, Mathf.Infinity);
			
			// если имеется начальное разрушение - разрушаем
			if(initialDestruction > 0)
				Destruct(initialDestruction, false);
			
			// The container is looked up only when the parent's name contains "container", in any
			// case.
			if(thisTransform.parent && thisTransform.parent.name.ToLower().Contains("container")){
				solidBodyContainer = thisTransform.parent.GetComponent<SolidBodyContainer>();
			}
		}

	}
	
	public virtual void Start ()
	{
		Messenger.instance.Listen ("physics", thisGameObject);
	}
	
	public virtual void Destruct (float energy, bool explosion)
	{
		StartCoroutine(Destruct(energy, explosion, null));
	}
	
	public virtual IEnumerator Destruct (float energy, bool explosion, Collision collision)
	{
		// Negative energy lowers destruction, but never below 0. Energy past durability is
		// dropped.
		destruction += energy;
		destruction = Mathf.Clamp (destruction, 0, durability);

		// выбираем состояние разрушения по index-значению animation frame и ставим на паузу
		if(sprite && sprite.GetAnim("states") != null){
			// At full destruction, 1000 / 250 gives index 4, one past the last frame, so the index
			// is capped at frameCount - 1.
			int destructionIndex = Mathf.Min(Mathf.FloorToInt(destruction / destructionStep), sprite.GetAnim("states").GetFrameCount() - 1);
			sprite.PlayAnim("states", destructionIndex);
			sprite.PauseAnim();
		}
		
		// The flag makes the wreck sequence run once, even when more hits arrive during the delay
		// below.
		if (destruction >= durability && !destructed) {
			destructed = true;

			// A blast delays the wreck: 0.3–1 s for explosive items and 0–0.3 s for others, so
			// chained explosions go off one by one.
			if (explosion) {
				if (isExplosive)
					yield return new WaitForSeconds (Random.Range (0.3f, 1.0f));
				else
					yield return new WaitForSeconds (Random.Range (0.0f, 0.3f));
			}
			
			////////////////////////////////////////
			//THIS PART PROVIDES VISUAL EFFECTS
			Vector3 wreckCenter = new Vector3();

			// устанавливаем место разрушения
			if(thisCollider)
				wreckCenter = thisCollider.bounds.center;
			else
				wreckCenter = thisTransform.position;
				
			// проигрываем аудио
			if(wreckSound)
				ManagersRunner.GetSound().PlayAudioAtPoint(SoundType.Sfx, wreckSound, wreckCenter);
			
			// если виден в камере, то проигариваем спецэффекты
			if (Camera.main)
				if (Camera.main.rect.Contains(Camera.main.WorldToViewportPoint (wreckCenter))){

					// облачко взрыва
					if (wreckSmoke)
						PathologicalGames.PoolManager.Pools["Particles"].Spawn(wreckSmoke, wreckCenter + new Vector3(0, 0, -2), Quaternion.Euler(0f,0f, Random.Range(0,360)));

					// если осколки заданы - отлетают
					if (wreckParts)
						for(int i = 0; i < wreckPartsQuant; i++) {

							// инстанцируем обломок в позицию разрушения
							var part = PathologicalGames.PoolManager.Pools["Particles"].Spawn(wreckParts, wreckCenter + new Vector3(0, 0, -1), Quaternion.Euler(0f,0f, Random.Range(0,360)));

							if(!part)
								continue;

							// установлен ли у обломка Rigidbody
							var partRigidbody = part.rigidbody;

							if(!partRigidbody)
								continue;
							
							// Each part spawns with a random Z rotation, so a push along its local
							// left sends it in a random direction in the XY plane.
							partRigidbody.AddRelativeForce(wreckImpulseForce * Vector3.left, ForceMode.Impulse);
							partRigidbody.AddRelativeTorque(wreckImpulseForce * Vector3.forward, ForceMode.Impulse);
						}
				}
			////////////////////////////////////////
			//IF OBJECT IS EXPLOSIVE PROVIDES EXPLOSION THAT EFFECTS RIGIDBODIES
			
			if (isExplosive) {
				
				// собираем всё в сфере
				Collider[] colliders = Physics.OverlapSphere(wreckCenter, explosionRadius);
				
				// перебираем результат
				foreach(Collider collider in colliders){
					
					if(!collider)
						continue;

					// создаем ударную волну
					if(collider.rigidbody)
						collider.rigidbody.AddExplosionForce(explosionForce, wreckCenter, explosionRadius, 0, ForceMode.Impulse);
				}
				
				// отписываемся он событий
				Messenger.instance.StopListen ("physics", thisGameObject);

				// генерим боссобытие ударной волны, которое ломает другие объекты с эффектом домино
				new MessageOnCreateShockWave (thisGameObject, explosionForce, wreckCenter, explosionRadius);
			}

			// выполняем действия после удаления объекта, если задано
			if(destroy != null)
				destroy(collision);
			
			// в конце концов - удаляем
			DestroyObject(thisGameObject);
		}
	}
	
	public virtual void OnCollisionEnter (Collision collision)
	{	
		if (ignoreHitDestruct)
			return;
		
		float velocity_square = collision.relativeVelocity.sqrMagnitude;
		
		// разрешено ли проверять удары - важно для побоищ
		if (velocity_square >= 5 && Time.timeSinceLevelLoad >= 2) {
			
			GameObject collider = collision.gameObject;
			
			// если врезались в физ-тело:
			if (collider.layer == LayerMask.NameToLayer ("Physics")) {
				
				Rigidbody rb = collision.rigidbody;
				LevelObject lo = collider.GetComponent<LevelObject> ();
				
				Destructible destr = collider.GetComponent<Destructible> ();
				
				SolidBodyContainer con = null;
				if (destr != null)
					con = destr.solidBodyContainer;


				float force;

				// If the other object has a container, damage applies only when SetDisturber
				// accepts this transform.
				if (!con || (con && con.SetDisturber (transform))) {	
				
					// Kinetic energy m·v²/2: mass 2 at v² = 9 gives 9. Without a Rigidbody,
					// fakeMass is used, then a mass of 1.
					if (rb)
						force = rb.mass * velocity_square * 0.5f;
					else if (lo)
						force = lo.fakeMass * velocity_square * 0.5f;
					else
						force = 1 * velocity_square * 0.5f;
				
					StartCoroutine (Destruct (force, false, collision));
				}
			}
		}
	}
	
	public virtual void _OnCreateShockWave(MessageOnCreateShockWave msg)
	{
		// если стоит на физ. слое - разрушается
		if(thisGameObject.layer == LayerMask.NameToLayer("Physics")){
			Vector3 center;	// наша позиция
			
			// формируем вектор позиции
			if (thisCollider)
				center = thisCollider.bounds.center;
			else
				center = thisTransform.position;
			
			// вычисляем расстояние до эпицентра взрыва
			var distance = (center - msg.position).magnitude;

			// если расстояние меньше радиуса - продолжаем
			if(distance > msg.radius)
				return;

			// находим силу взрыва для этой позиции
			var force = msg.force * (1 - distance / msg.radius);
			
			// возводим в куб, потому что это эпицентр
			var energy = Mathf.Pow(force, 3);
			
			// разрушаем
			Destruct(energy, true);
		}			
	}
	
	public virtual void _OnRam(MessageOnRam msg)
	{
		// Every listener gets the ram message; only the receiver reacts.
		if (this.thisGameObject != msg.reciever)
			return;

		// если стоит на физ. слое - разрушается
		if(thisGameObject.layer == LayerMask.NameToLayer("Physics")){
			
			var tRb = msg.sender.rigidbody;
			var tLo = msg.sender.GetComponent<LevelObject>();
			
			float energy;
			float sqrSpeed;
			float tSpeed = tRb ? tRb.velocity.magnitude : 0;
			
			// находим скалярную сумму векторов
			if(thisRigidbody != null)
				sqrSpeed = Mathf.Pow(tSpeed + thisRigidbody.velocity.magnitude, 2);
			else
				sqrSpeed = Mathf.Pow(tSpeed, 2);
			
			// вычисляем кинетическую энергию
			if(tRb)
				energy = tRb.mass * sqrSpeed * 0.5f;
			else if(tLo)
				energy = tLo.fakeMass * sqrSpeed * 0.5f;
			else
				energy = 1 * sqrSpeed * 0.5f;
			
			// разрушаем
			Destruct(energy, false);
		}
	}
	
	public virtual void Main ()
	{}
}
