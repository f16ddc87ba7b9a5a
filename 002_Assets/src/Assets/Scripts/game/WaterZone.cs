using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;

[System.Serializable]
[RequireComponent(typeof(BoxCollider))]
[AddComponentMenu("Black Fox/Game/Water Zone")]
public class WaterZone : MonoBehaviour
{
	public float hunterDivingDepth = 0.5f;	// if area of underwater part of object is greater this value then object is can't dive
	public float maxPoppingSpeed = 1.5f; // if object y-velocity is greater then it can't pop out water (only in downhill)
	public float flowSpeed;
	public float resistance = 0.98f; // for fox
	public int drag = 1;
	public float angularDrag = 2.5f;

	public bool useWaves = true;
		[System.Serializable]
		public class Wave // for sine
	    {
	    	public float amplitude = 1f;
	    	public float length = 1f;
	    	public float frequency = 1f;
	    	public float ampOffset = 1f;
	    }
	    public Wave wave;
	    
		[System.Serializable]
		public class Accuracy
	    {
			public float updateSurfaceStepTime = 0.1f;
	    	public int surfacePointsNum = 10;
	    	public int archimedesLimit = 5;
	    }
	    public Accuracy accuracy;
	 
	// Prefabs
	public Transform[] splashes;
		[System.Serializable]
		public class Sounds
	    {
			public AudioClip[] splashes;
	    }
	    public Sounds sounds;
	
		[System.Serializable]
		public class SwimmingObject
	    {
			public GameObject gameObject;
			public Transform transform;
			public Collider collider;
			public Rigidbody rigidbody;
			public LevelObject levelObject;
			public float origDrag;
			public float origAngularDrag;
			public List<Vector3> surfacePoints = new List<Vector3>();
			public int underwaterPointsNum;
	    }
	
	// Private
	private float density;
	private Transform thisTransform;
	private Collider thisCollider;
	
	private float waterLine;
	private List<SwimmingObject> swimmingObjects;

	/// <summary>
	/// waterLine is the top of the collider bounds taken once here, so moving or resizing the zone
	/// later does not update it. The trigger flag is forced so bodies pass into the volume.
	/// </summary>
	public void Awake()
	{
		density = 1.0f;
		thisTransform = transform;
		thisCollider = this.GetComponent<Collider>();
		waterLine = thisCollider.bounds.max.y;
		if(!thisCollider.isTrigger) thisCollider.isTrigger = true;
		swimmingObjects = new List<SwimmingObject>();
	}

	/// <summary>
	/// The interval is read once. Changing updateSurfaceStepTime afterwards does not change the
	/// rate. The FakeBound child copies the box size, sits hunterDivingDepth lower on the
	/// "UnderwaterBound" layer, and relies on RequireComponent for the BoxCollider cast.
	/// </summary>
	public void Start()
	{
		// Update surface points
		InvokeRepeating("UpdateSurfacePoints",0.1f,accuracy.updateSurfaceStepTime);
		
		//Create fake bound
		GameObject fakeBoundGO = new GameObject("FakeBound");
		fakeBoundGO.transform.parent = thisTransform; 
		fakeBoundGO.transform.localPosition = Vector3.zero; 
		fakeBoundGO.transform.localScale = Vector3.one; 
		fakeBoundGO.transform.position = new Vector3(fakeBoundGO.transform.position.x,fakeBoundGO.transform.position.y-hunterDivingDepth,fakeBoundGO.transform.position.z); 
		BoxCollider fakeBoundCol = (BoxCollider)fakeBoundGO.AddComponent(typeof(BoxCollider));
		fakeBoundCol.size = (thisCollider as BoxCollider).size;
		fakeBoundGO.layer = LayerMask.NameToLayer("UnderwaterBound");
	}

// calculate and add force 
	public void FixedUpdate()
	{
		// Iterating backwards lets entries be removed without skipping the next one.
		for(int i=swimmingObjects.Count-1; i>=0;i--)
		{
			SwimmingObject _SO = swimmingObjects[i];
			
			// remove objects from list if they destroyed, turned to kinematic, destroyed collider, etc
         	if(!_SO.gameObject || (_SO.rigidbody && _SO.rigidbody.isKinematic) || (_SO.levelObject && _SO.levelObject.ignoreWater) || (_SO.collider && _SO.collider.isTrigger)) 
         		swimmingObjects.Remove(_SO);
         	else
         	{
         		// The underwater count refreshes every fifth frame. The surface points refresh on
         		// the InvokeRepeating interval, so the two can briefly disagree.
         		if(Time.frameCount % 5 == 0) CalculateUnderwaterPoints(_SO); 
         		
		// BUOYANCY
		// F_b = waterDensity * gObjDisplaceVolume * g
		// gObjDisplaceVolume / gObjVolume = gObjAverageDensity => gObjDisplaceVolume = gObjAverageDensity * gObjVolume
		// F_b = waterDensity * gObjAverageDensity * gObjVolume * g
				Vector3 buoyancyForce = Vector3.zero;
				// Submerged fraction of the bounds height. Example: bounds from y=0 to 2 with the
				// waterline at 1.5 gives 0.75. The height floor of 0.1 keeps flat colliders from
				// dividing by zero.
				float perc = (waterLine-_SO.collider.bounds.min.y) / Mathf.Clamp(_SO.collider.bounds.max.y-_SO.collider.bounds.min.y,0.1f,Mathf.Infinity);
						perc = Mathf.Clamp(perc,0f,1f);
         		if(_SO.levelObject)
         		{
					// Density is clamped to 0.1–2. Fully submerged at density 0.5, the upward
					// force is twice gravity. Objects without LevelObject, such as the fox, get
					// exactly anti-gravity.
					buoyancyForce =  (density * perc * -Physics.gravity / Mathf.Clamp(_SO.levelObject.density,0.1f,2f));
         		}
         		else
         		{
         			buoyancyForce = -Physics.gravity;
         		}
         		
		// APPLYING FORCES

         	// Popping from water
         		if (_SO.rigidbody.velocity.y < maxPoppingSpeed && _SO.underwaterPointsNum > 0)
         		{
		        	// Forces apply only while rising slower than maxPoppingSpeed, and only with at
		        	// least one underwater point.
		        	foreach(Vector3 surfacePoint in _SO.surfacePoints) // foreach point on surface boundary
		            	if(surfacePoint.y <= waterLine)	 // if point under water
		            	{
		            		// Dividing by the underwater point count keeps the total force
		            		// independent of how many points are submerged.
		            		Vector3 _buoyancyForce = buoyancyForce / _SO.underwaterPointsNum; // divide force to number underwater points
	         				Vector3 _wavesForce = Vector3.zero;
		            		
		            		// Waves push only objects lighter than water.
		            		if(useWaves && _SO.levelObject && _SO.levelObject.density < 1.0f)
		            		{	
		            			_wavesForce = GetWaveForce(surfacePoint) / _SO.underwaterPointsNum; // add forces form waves
		            		}
		            		Vector3 _force = _buoyancyForce + _wavesForce;
							_SO.rigidbody.AddForceAtPosition(_force, surfacePoint, ForceMode.Impulse); // add forces to this point
		            	}
         		}
	         		
	         		
         	// Swimming forward for fox
				_SO.rigidbody.velocity = new Vector3(_SO.rigidbody.velocity.x*resistance,_SO.rigidbody.velocity.y,_SO.rigidbody.velocity.z);
				// Drag is overwritten every physics step. The original values are restored in
				// OnTriggerExit.
				_SO.rigidbody.drag = drag;
				_SO.rigidbody.angularDrag =  angularDrag;

			// Flow
				if(flowSpeed != 0)
					_SO.rigidbody.AddForce(Vector3.right*flowSpeed, ForceMode.Impulse);
	         }
		}
	}
	
	///////////////////////////////////////////////////////////////////////////////////////////
	//// GENERAL METHODS
	///////////////////////////////////////////////////////////////////////////////////////////
	
	// Create swimming object from gamobject
	private bool CreateSwimmingObject(GameObject go)
	{
		bool alreadySwimming = false;

		for(int i=0; i<swimmingObjects.Count; i++)
			if(swimmingObjects[i].gameObject == go)
			{	alreadySwimming = true;	break;	}
		
		if (!alreadySwimming)
		{
			SwimmingObject _SO = new SwimmingObject();
			
			_SO.gameObject = go;
			_SO.transform = go.transform;
			_SO.collider = go.collider;
			_SO.rigidbody = go.rigidbody;
			if(_SO.rigidbody)
			{
				_SO.origDrag = _SO.rigidbody.drag;
				_SO.origAngularDrag = _SO.rigidbody.angularDrag;
			}
			_SO.levelObject = go.GetComponent(typeof(LevelObject)) as LevelObject;
			
			// && binds tighter than ||, so a "Fox"-tagged object is accepted even without a
			// collider, rigidbody or LevelObject.
			if(_SO.collider && _SO.rigidbody && _SO.levelObject || _SO.gameObject.tag == "Fox")
			{
				swimmingObjects.Add(_SO);
				return true;
			}
		}

		return false;
	}
	
	// Calculate forces from waves
	private Vector3 GetWaveForce(Vector3 point)
	{
		// y = A*cos(k*x -w*t - q)
		// y - level // A - amplitute (max height) // k - wave num //  w - frequency // t - time // q - phase shift
		
		// k : y = A*cos(k*x -w*t)
		// y = A*cos(w/k*k*x -w/k*k*t) = A*cos(C*k*x - D*k*t - q)
		// C, D, q = 1
		// k = C*v [C=1] = v
		// w = D*v 
		// w = 2*PI / T -> v = 2*PI*c
		
		float x = 1 * point.x; // C * x
		// Wave length is clamped to 0.1–100. Length 2 gives k ≈ 3.14.
		float k = (2*Mathf.PI) / Mathf.Clamp(wave.length,0.1f,100); // wave number
		float w = 2*Mathf.PI*wave.frequency; // frequency
		float phaseShift = 0;
		
		// With amplitude 1 and ampOffset 1 the force ranges from 0 to 2, so it never pulls
		// downward.
		float height = wave.amplitude * Mathf.Cos(k*x + w*Time.time - phaseShift) + wave.ampOffset;
				
		return new Vector3(0f,height,0);
	}
	
	// Check how many surface boundary points under water
	private void CalculateUnderwaterPoints(SwimmingObject so)
	{
		so.underwaterPointsNum = 0;
		foreach(Vector3 surfacePoint in so.surfacePoints)
			if(surfacePoint.y <= waterLine)	so.underwaterPointsNum++; 
	}
	
	// Create surface boundary of SwimmingObject
	private void CreateSurfacePoints(SwimmingObject so, int numOfPoints)
	{
		if(!so.gameObject) return;
		// Between 2 and 36 rays. Ten points means one ray every 36°.
		numOfPoints = Mathf.Clamp(numOfPoints,2,36);
		if(so.surfacePoints != null)
			so.surfacePoints.Clear();
		else
			so.surfacePoints = new List<Vector3>(accuracy.surfacePointsNum);
			
			
		// if objects in water less then archemedes limit then give precise calculate of buoyance
		// else give rough calculation (only two underwater points for force) to give smooth performance
		if(swimmingObjects.Count <= accuracy.archimedesLimit)
		{
			// Up to archimedesLimit objects get the raycast outline. Beyond that, each object gets
			// only its center and bottom point, which is cheaper.
			float angleStep = 360f/numOfPoints;
			RaycastHit hit = new RaycastHit();
			for (int i=0; i<numOfPoints; i++)
			{
				// Points are rotated about the forward axis, so the outline lies in the XY plane.
				Vector3 dir = Math.RotateVector3(Vector3.right,i*angleStep,Vector3.forward);
				// Each ray starts outside the collider at 1.5× its larger extent and points back
				// inward. collider.Raycast hits only this collider. Misses are skipped, so the
				// list can hold fewer points than requested.
				float distance = Mathf.Max(so.collider.bounds.size.x,so.collider.bounds.size.y) * 1.5f;
				if(so.collider.Raycast(new Ray(so.collider.bounds.center+dir*distance,-dir),out hit,distance))
					so.surfacePoints.Add(hit.point);
			}
		}
		else
		{		
			so.surfacePoints.Add(so.collider.bounds.center);
			so.surfacePoints.Add(new Vector3(so.collider.bounds.center.x,so.collider.bounds.center.y-so.collider.bounds.extents.y,so.collider.bounds.center.z));
		}
	}

	// Update underwater points
	protected void UpdateSurfacePoints() 
	{
		foreach(SwimmingObject _SO in swimmingObjects)
			CreateSurfacePoints(_SO,accuracy.surfacePointsNum);
	}

	// Check all objects and create SwimmingObject (if need)
	public void OnTriggerEnter (Collider c)
	{
		// collision only with disable trigger
		if(c.isTrigger) return;
		
		GameObject goTrigger = c.gameObject;

		// Only the "Physics" and "Preys" layers, or the Fox tag, swim.
		if(goTrigger.layer == LayerMask.NameToLayer("Physics") ||  goTrigger.layer == LayerMask.NameToLayer("Preys") || goTrigger.tag == "Fox")
		{
			bool created = CreateSwimmingObject(goTrigger);

			// Splashes and sounds
         	if(splashes.Length > 0 && c.attachedRigidbody)
         	{
         		Vector3 splashPos = new Vector3(c.bounds.center.x, thisCollider.bounds.max.y,c.bounds.center.z-1);
				float splashImpact = c.attachedRigidbody.velocity.sqrMagnitude;
         		
         		// A squared speed above 20 is a speed above roughly 4.5.
         		if(splashImpact > 20)
				{
					// if visible on screen
         			if(Camera.main)
						if(Camera.main.rect.Contains(Camera.main.WorldToViewportPoint(splashPos)))
		         		{
		         			Transform tr = PoolManager.Pools["Particles"].Spawn(splashes[Random.Range(0,splashes.Length)],splashPos,Quaternion.identity);
							// The scale factor runs from 0.5 at impact 20 to 1.3 at impact 100 and
							// above.
							if(tr)
							tr.localScale = tr.localScale *(0.3f+ (Mathf.Clamp(splashImpact,20,100)/100));
							
		         		}

	         			AudioClip sound = sounds.splashes[Random.Range(0,sounds.splashes.Length)];
	         			Managers.GetSound().PlayAudioAtPoint(SoundType.Sfx,sound,splashPos); // play in world space
				}
         	}
         }

		// if object is prey then call this function when object touch zone
		if(goTrigger.tag == "Prey")
			new MessageOnWaterZoneEnter(goTrigger,thisCollider); 
	}
         
         
	// Check all objects and remove
	public void OnTriggerExit (Collider c)
	{
		GameObject goTrigger = c.gameObject;

		if(goTrigger.layer == LayerMask.NameToLayer("Physics") ||  goTrigger.layer == LayerMask.NameToLayer("Preys") || goTrigger.tag == "Fox")
		{
			for(int i=0; i<swimmingObjects.Count; i++)
				if(swimmingObjects[i].gameObject == goTrigger)
					if (!thisCollider.bounds.Intersects(c.bounds))
				{
					goTrigger.rigidbody.drag = swimmingObjects[i].origDrag;
					goTrigger.rigidbody.angularDrag = swimmingObjects[i].origAngularDrag;
					swimmingObjects.Remove(swimmingObjects[i]);
					
					if(goTrigger.tag == "Prey") // if object is prey then call this function when object touch zone
						new MessageOnWaterZoneExit(goTrigger,thisCollider); 
					
					// Stopping after Remove keeps the index from running past the shortened list.
					break;
				}
		}
	}
	
	public void OnDrawGizmos()
	{
		Gizmos.color = Color.blue;
		Gizmos.DrawWireCube(transform.position,collider.bounds.size);
	}
}
