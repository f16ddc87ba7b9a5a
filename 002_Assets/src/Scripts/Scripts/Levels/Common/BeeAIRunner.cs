/*
 * Steers a flying bee through its Rigidbody by adding velocity toward a goal point every frame.
 * The goal depends on moveOption: a looping list of points, a horizontal or vertical line, a
 * target object, the Fox-tagged object, or straight up once ttl runs out. Collisions reverse the
 * line direction or step the patrol index back. Movement runs only while the app manager reports
 * play.
 */
using System;
using UnityEngine;

[Serializable]
public class BeeAIRunner: BeeAI {

	public float speed = 3;
	public float speedMax = 10;
	public BeeAIOpt moveOption;
	public GameObject target;
	public GameObject[] points;
	public float ttl = -1000;

	public BeeAIRunner.Sounds sounds;
	private Transform targetTransform;
	private int pointIndex;

	private bool isInSky = true;

	private BeeAIRunner.Dir direction;
	private float pointRadius;
	private float directionT;

	public override void Awake(){
		base.Awake ();
	}

	public override void Start(){
		// The arrival radius is a tenth of speedMax, so speedMax 10 gives a 1-unit radius.
		// Calibrate mode widens it to 100.
		this.pointRadius = this.speedMax / 10;

		switch (this.moveOption) {
			case BeeAIOpt.ToFox:
				this.target = GameObject.FindWithTag ("Fox");
				break;

			case BeeAIOpt.HorizontalLineLeft:
				this.direction = BeeAIRunner.Dir.Left;
				break;

			case BeeAIOpt.HorizontalLineRight:
				this.direction = BeeAIRunner.Dir.Right;
				break;

			case BeeAIOpt.VerticalLineUp:
				this.direction = BeeAIRunner.Dir.Up;
				break;

			case BeeAIOpt.VerticalLineDown:
				this.direction = BeeAIRunner.Dir.Down;
				break;

			case BeeAIOpt.ToPointsCalibate:
				this.pointRadius = 100;
				break; 
			
		}

		// targetTransform is cached only here, so a target assigned after Start is not followed.
		if (this.target != null)
			this.targetTransform = this.target.transform;
	}

	public override void Update(){

		if(!ManagersRunner.GetApp().isPlay)
			return;

		this.DoAudioRunner (this.sounds.buzz);

		var point = new Vector3 ();
		var dir = 0;

		var scaleSign = (int)Mathf.Sign(this.thisTransform.localScale.x);

		// обратный отсчет ttl объекта		
		if(this.ttl > -99)
			this.ttl -= Time.deltaTime;

		// при достижении отметки - перестает триггерить зонами
		if(this.ttl < 0 && this.ttl > -99)
			this.moveOption = BeeAIOpt.MoveInSky;

		// анимуем
		this.sprite.DoAnim ("Fly");


		if(this.thisRigidbody.velocity.x != 0)	
			directionT += this.thisRigidbody.velocity.x * Time.deltaTime;

		// directionT accumulates horizontal travel and is clamped to ±0.01. Facing therefore flips
		// only after about 0.02 units of travel the other way, and small jitter keeps the current
		// sign.
		if(Mathf.Abs(directionT) > 0.01f){
			directionT = Mathf.Clamp(directionT, -0.01f, 0.01f);

			scaleSign = (int)Mathf.Sign(directionT);
		}

		this.thisTransform.localScale = this.thisTransform.localScale.SetX (1 * scaleSign);
	
		switch(this.moveOption){
			case BeeAIOpt.ToPointsCalibate:
			case BeeAIOpt.ToPoints:
				if(this.points[this.pointIndex] != null){

					// движемся
					point = this.points[this.pointIndex].transform.position;
					this.MoveToPoint(point);

					// достигли
					if((this.thisTransform.position - point).sqrMagnitude < this.pointRadius * this.pointRadius){
						// Reaching a point within pointRadius advances the index, which wraps back
						// to 0 after the last point.
						this.pointIndex ++;
						if(this.pointIndex >= this.points.Length)
							this.pointIndex = 0;
					}

				}

				break;
		
			case BeeAIOpt.HorizontalLineLeft:
			case BeeAIOpt.HorizontalLineRight:
				// Line modes aim 10 units ahead along their axis. Left gives dir 1, so the goal is
				// x − 10, and Right gives x + 10.
				dir = this.direction == BeeAIRunner.Dir.Left ? 1 : -1;

				point = new Vector3 (
					this.thisTransform.position.x - 10 * dir,
					this.thisTransform.position.y,
					this.thisTransform.position.z
				);

				this.MoveToPoint(point);
				break;

			case BeeAIOpt.VerticalLineUp:
			case BeeAIOpt.VerticalLineDown:
				dir = this.direction == BeeAIRunner.Dir.Down ? 1 : -1;

				point = new Vector3 (
					this.thisTransform.position.x,
					this.thisTransform.position.y - 10 * dir,
					this.thisTransform.position.z
				);

				this.MoveToPoint(point);
				break;

			case BeeAIOpt.ToObject:

				if(this.targetTransform != null){
					this.MoveToPoint(this.targetTransform.position);
				}

				break;

			case BeeAIOpt.ToFox:
				if(this.targetTransform != null){ 
					this.MoveToPoint(this.targetTransform.position);
				}
				break;
				
			case BeeAIOpt.MoveInSky:
					
				// движемся вверх
				dir = -1;
				point = new Vector3 (
					this.thisTransform.position.x,
					this.thisTransform.position.y - 10 * dir,
					this.thisTransform.position.z
				);

				// подлетели
				if(this.isInSky){
					// isInSky starts true, so the first MoveInSky frame moves the bee to z 52
					// once, on both levelObject and the transform. Later frames only climb.
					this.isInSky = false;
					this.levelObject.zPosition = 52;
					this.thisTransform.position = this.thisTransform.position.SetZ(52);
				}

				this.MoveToPoint(point);
				break;
		}
	}
		

	public override void OnCollisionEnter(Collision collision)
	{
		this.checkCollider(collision.collider.transform.position);
	}

	public override void checkColliderTrigger(Vector3 pos){
		
		// The old direction is kept so that velocity is zeroed only when checkCollider actually
		// reversed it. This stops the bee drifting on the old heading.
		var dir = this.direction;
		this.checkCollider(pos);

		if(dir != this.direction)
			this.thisRigidbody.velocity = Vector3.zero;
	}

	public override void checkCollider(Vector3 pos){

		switch (this.moveOption) {
			case BeeAIOpt.VerticalLineUp:
			case BeeAIOpt.VerticalLineDown:

				// определяем направление
				if (pos.y < this.thisTransform.position.y)
					this.direction = BeeAIRunner.Dir.Up;
				else
					this.direction = BeeAIRunner.Dir.Down;

				break;

			case BeeAIOpt.HorizontalLineRight:
			case BeeAIOpt.HorizontalLineLeft:

				// определяем направление
				if (pos.x > this.thisTransform.position.x)
					this.direction = BeeAIRunner.Dir.Left;
				else
					this.direction = BeeAIRunner.Dir.Right;

				break;
			case BeeAIOpt.ToPoints:

				// In ToPoints a hit steps the index back one and wraps to the last point, so the
				// bee heads back toward its previous waypoint.
				this.pointIndex --;
				if(this.pointIndex < 0)
					this.pointIndex = this.points.Length - 1;
			
				break;
		}
	}

	private void MoveToPoint(Vector3 point)
	{

		var dir = (point - this.thisTransform.position).normalized;
		var sensitivity = 1f;

		switch (this.moveOption) 
		{
		case BeeAIOpt.ToFox:
			sensitivity = 1f;
			break;
		}

		// Each frame adds speed·deltaTime·10 along the unit direction; for example, speed 3 at 60
		// fps adds 0.5 units/s. The velocity is then rescaled to at most speedMax. sensitivity is
		// 1 in every branch, so it does not change the result.
		this.thisRigidbody.velocity = this.thisRigidbody.velocity + dir * (this.speed * Time.deltaTime * 10) * sensitivity;

		var maxSpeed = this.speedMax * sensitivity;

		if(this.thisRigidbody.velocity.sqrMagnitude > maxSpeed * maxSpeed){
			this.thisRigidbody.velocity = this.thisRigidbody.velocity.normalized * maxSpeed;
		}
	}

	[Serializable]
	public enum Dir {
		Left,
		Right,
		Up,
		Down
	}

	[Serializable]
	public class Sounds {

		public AudioClip buzz; // шелест

	}
}
