/*
 * Drives the ATV and its rider state. FixedUpdate turns the joystick tap counts into smoothed
 * steering and gas, then applies torque, braking, steering and burnout friction to the wheel
 * colliders and shifts gears from the drive wheels' average rpm. Update handles the manual and the
 * timed respawn, turns a trick that is still running on the ground into a crash, picks the camera
 * target, places the wheel models and lays skid marks. It also sets slip, which the next
 * FixedUpdate reads. The collision callbacks set inAir when the ATV leaves a ramp and decide
 * between a landing and a crash. Start must run first, since it reads the rider's Animator and
 * counts the drive wheels.
 */
using System.Collections;
using UnityEngine;

public class carMotor : MonoBehaviour
{
	private Transform tr;
	public float gas;
	public float side;
	public Wheels[] wheels;
	public float maxWheelAngle = 25f;
	private float currentWheelAngle;
	private float velocity;
	public float power = 600f;
	private float enginePower;
	public float maxPower = 1000f;
	public float minPower = 600f;
	public float breakPower = 1000f;
	private float currentRPM;
	public float[] gears;
	private int currentGear;
	private int driveWheels;
	private Skidmarks skid;
	private float slip = 1f;
	public float distToGround;
	public bool inAir;
	public GameObject rider;
	public bool crash;
	public Animator anim;
	public float timerCrash;
	public Transform cameraTargetCrash;
	public Transform cameraTargetNormal;
	public int rotation;
	public LayerMask myLayerMask;
	private float timerRespawn;
	public bool isDoingABurnOut;
	public bool canRespawn;
	
	public void Start ()
	{
		anim = rider.GetComponent<Animator>();
		
		// Layer 8 objects ignore each other while the ATV is not crashed; Update turns their
		// collisions back on only during a crash.
		Physics.IgnoreLayerCollision(8,8,true);
		
		distToGround = collider.bounds.extents.y;
		skid = FindObjectOfType(typeof(Skidmarks)) as Skidmarks;
		tr = transform;
		
		Vector3 centerOfMass = rigidbody.centerOfMass;
		centerOfMass.y = -0.8f;
		centerOfMass.z = 0.2f;
		rigidbody.centerOfMass = centerOfMass;
		
		// The drive wheel count later divides the summed rpm into an average.
		for(var i=0; i<wheels.Length; i++){
			if(wheels[i].driveWheel)driveWheels ++;
		}
	}
	
	public bool IsGrounded () {
		 return Physics.Raycast(transform.position, -Vector3.up, distToGround + 1.4f);
	}
	
	public void FixedUpdate()
	{
		
		if(GameObject.Find("rightJoy") && GameObject.Find("leftJoy")){
			if(GameObject.Find("rightJoy").GetComponent<Joystick>().tapCount > 0){
				side = Mathf.Lerp(side,1,3*Time.deltaTime);	
			}else if(GameObject.Find("leftJoy").GetComponent<Joystick>().tapCount > 0){
				side = Mathf.Lerp(side,-1,3*Time.deltaTime);	
			}else{
				side = Mathf.Lerp(side,0,15*Time.deltaTime);
			}
		}
		
		if(GameObject.Find("throttle") && GameObject.Find("brake")){
			if(GameObject.Find("throttle").GetComponent<Joystick>().tapCount > 0){
				// The Lerp moves gas a fixed share of the remaining gap per step. At deltaTime
				// 0.02 the share is 0.16, so after 10 steps gas is about 1 - 0.84^10, roughly
				// 0.82. Braking and release close the gap almost twice as fast.
				gas = Mathf.Lerp(gas,1,8*Time.deltaTime);	
			}else if(GameObject.Find("brake").GetComponent<Joystick>().tapCount > 0){
				gas = Mathf.Lerp(gas,-1,15*Time.deltaTime);	
			}else{
				gas = Mathf.Lerp(gas,0,15*Time.deltaTime);
			}
		}
		
		var carVelocity = rigidbody.velocity.magnitude;
		if(!crash){
			// In the air with no trick running, strong gas pitches the ATV about its right axis
			// and counts rotation. The int cast drops the fraction, so at deltaTime 0.02 each step
			// adds 2 rather than 2.8.
			if(inAir && !anim.GetBool("superman") && !anim.GetBool("airwalk") && !anim.GetBool("handlebarsit") && !anim.GetBool("flip")){
				if(gas>0.7f){
					rigidbody.angularVelocity = transform.right*Mathf.Lerp(0,430,15*Time.deltaTime)*Time.deltaTime*gas;
					rotation = (int)(rotation + 140*Time.deltaTime);	
				}else if(gas<-0.7f){
					rigidbody.angularVelocity = transform.right*Mathf.Lerp(0,400,14*Time.deltaTime)*Time.deltaTime*gas;
					rotation = (int)(rotation - 140*Time.deltaTime);
				}
			}
			
			
			if(side != 0){
				// The steering target shrinks with speed: at 20 m/s and side 1 it is 25 - 25 *
				// 20/100 = 20 degrees.
				currentWheelAngle = Mathf.SmoothDamp(currentWheelAngle,(maxWheelAngle-maxWheelAngle*carVelocity/100)*side,ref velocity,0.2f*Time.timeScale);
			}else{
				currentWheelAngle = Mathf.SmoothDamp(currentWheelAngle,0,ref velocity,0.1f*Time.timeScale);
				// Small leftover angles under 3 degrees snap straight to zero.
				if(Mathf.Abs(currentWheelAngle)<3)currentWheelAngle = 0;
			}
			
			currentRPM = 0;
			
			float carFactor = carVelocity/100;
			
			for(var i=0; i<wheels.Length; i++){
				if(wheels[i].driveWheel){
					wheels[i].collider.motorTorque = power*gears[currentGear]*gas;
					currentRPM += wheels[i].collider.rpm;
				}
				if(wheels[i].steerWheel)wheels[i].collider.steerAngle = currentWheelAngle;
	
				// The wheel is braked when the sign of gas opposes the sign of its rpm, for
				// example when braking while rolling forward. If gas or rpm is zero, that side
				// becomes NaN, which never compares equal, so the wheel is not braked.
				if(gas/Mathf.Abs(gas) == -(wheels[i].collider.rpm/Mathf.Abs(wheels[i].collider.rpm))){
					wheels[i].collider.brakeTorque = breakPower;
				}else{
					wheels[i].collider.brakeTorque = 0;
				}
				
				// Below speed 16, full steering (|side| > 0.95) with gas above 0.95 starts a
				// burnout. The rear wheels are braked at 2300 and lose grip while the front wheels
				// keep more forward grip. Full steering with less gas uses the milder stiffness
				// values instead. Without full steering the flag clears and the friction keeps
				// whatever was last set.
				if(rigidbody.velocity.magnitude < 16){
						if(side>0.95f || side<-0.95f){
							if(gas > 0.95f){
								if(rigidbody.velocity.magnitude > 8)isDoingABurnOut = true;
								if(wheels[i].rearWheel){
									wheels[i].collider.brakeTorque = 2300;
									// At speed 5, carFactor is 0.05, so the sideways stiffness is
									// (0.027 - 0.0075) * (1 - slip) = 0.0195 when slip is 0.
									var stiffnessSide = (0.027f-(carFactor*0.15f))*(1-slip)*Time.timeScale;
									var wheelFrictionSide = wheels[i].collider.sidewaysFriction;
									wheelFrictionSide.stiffness = stiffnessSide;
									wheels[i].collider.sidewaysFriction = wheelFrictionSide;
									
									var stiffnessFw = 0.3f*(1-slip/2)*Time.timeScale;
									var wheelFrictionFw = wheels[i].collider.forwardFriction;
									wheelFrictionFw.stiffness = stiffnessFw;
									wheels[i].collider.forwardFriction = wheelFrictionFw;
								}else{
									var stiffnessSide2 = (0.027f-(carFactor*0.15f))*(1-slip)*Time.timeScale;
									var wheelFrictionSide2 = wheels[i].collider.sidewaysFriction;
									wheelFrictionSide2.stiffness = stiffnessSide2;
									wheels[i].collider.sidewaysFriction = wheelFrictionSide2;
									
									var stiffnessFw2 = 0.93f*(1-slip/2)*Time.timeScale;
									var wheelFrictionFw2 = wheels[i].collider.forwardFriction;
									wheelFrictionFw2.stiffness = stiffnessFw2;
									wheels[i].collider.forwardFriction = wheelFrictionFw2;
								}
							}else{
								var stiffness = (0.044f-(carFactor*0.05f))*(1-slip)*Time.timeScale;
								var wheelFriction = wheels[i].collider.sidewaysFriction;
								wheelFriction.stiffness = stiffness;
								wheels[i].collider.sidewaysFriction = wheelFriction;
								
								var stiffnessFw = 0.07f*(1-slip/2)*Time.timeScale;
								var wheelFrictionFw = wheels[i].collider.forwardFriction;
								wheelFrictionFw.stiffness = stiffnessFw;
								wheels[i].collider.forwardFriction = wheelFrictionFw;
							}
						}else{
							isDoingABurnOut = false;
						}
				}else{
					isDoingABurnOut = false;
				}
			}
			
			// The rpm is averaged over the drive wheels, and enginePower is that average times the
			// gear ratio.
			currentRPM /= driveWheels;

			enginePower = Mathf.Abs(currentRPM*gears[currentGear]);
			
			// The gearbox moves at most one gear per step. For example, an average of 500 rpm in
			// gear 0 gives 1250, which is above 1000, so it shifts up; in gear 1 that gives 800,
			// which stays.
			if(enginePower>maxPower && currentGear < gears.Length-1)currentGear +=1;
			if(enginePower<minPower && currentGear > 0)currentGear-=1;
		}
	}

 	// Update is called once per frame
 	public void Update () 
	{
		// On phones, any touch that begins on the respawn button counts; elsewhere a left click on
		// it counts.
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
			for(var i=0; i<Input.touchCount; i++){
				if(Input.GetTouch(i).phase == TouchPhase.Began){
					if(GameObject.Find("respawnButton").guiTexture.HitTest(Input.GetTouch(i).position) && canRespawn){
						// The respawn lifts the ATV 2.5 units and clears its rotation. canRespawn
						// stays false until repsFunc ends 3 seconds later.
						transform.position = new Vector3(transform.position.x,transform.position.y+2.5f,transform.position.z);
						transform.localEulerAngles = Vector3.zero;
						canRespawn = false;
						StartCoroutine(repsFunc());
					}		
				}
			}
		}else if(Input.GetMouseButtonDown(0) && GameObject.Find("respawnButton").guiTexture.HitTest(Input.mousePosition) && canRespawn){
			transform.position = new Vector3(transform.position.x,transform.position.y+2.5f,transform.position.z);
			transform.localEulerAngles = Vector3.zero;
			canRespawn = false;
			StartCoroutine(repsFunc());
		}

		if(inAir){
			Debug.DrawRay(transform.position, -transform.up*3.5f, Color.blue);
			// The high angular drag damps spin while the ATV is airborne.
			rigidbody.angularDrag = 4;
		}else{
			
			// A timerRespawn of 0 means no countdown is running. If nothing on myLayerMask lies
			// within 3.5 units below for more than 3 seconds, the ATV is lifted as in a manual
			// respawn.
			if(!Physics.Raycast(transform.position, -transform.up, 3.5f, myLayerMask)){
				if(timerRespawn == 0)timerRespawn = Time.time;
				
				if(Time.time > timerRespawn+3){
					
					transform.position = new Vector3(transform.position.x,transform.position.y+2.5f,transform.position.z);
					transform.localEulerAngles = Vector3.zero;
					timerRespawn = 0;
					
				}
			}else{
				timerRespawn = 0;
			}
			
			
			// On the ground the flip counter resets, the angular drag drops back to 0.1 and all
			// rigidbody constraints are released.
			rotation = 0;
			rigidbody.angularDrag = 0.1f;
			rigidbody.constraints = RigidbodyConstraints.None;
			if(!anim.GetBool("crash")){
				// If any trick bool is still set while the ATV is on the ground, the landing
				// becomes a crash.
				if(anim.GetBool("superman") || anim.GetBool("airwalk") || anim.GetBool("handlebarsit") || anim.GetBool("flip")){
					anim.SetBool("crash", true);
					crash = true;
					timerCrash = Time.time;
				}
			}
		}
		if(crash){
			Physics.IgnoreLayerCollision(8,8,false);
		}else{
			Physics.IgnoreLayerCollision(8,8,true);
		}
		if(crash){
			GameObject.Find("camera").GetComponent<cameraController>().target = cameraTargetCrash;
		}else{
			GameObject.Find("camera").GetComponent<cameraController>().target = cameraTargetNormal;
		}
		
		// A crash clears itself 3 seconds after timerCrash, and the camera then goes back to the
		// normal target.
		if(timerCrash+3 < Time.time && crash)crash = false;
		
		for(var i=0; i<wheels.Length; i++){
			RaycastHit hit;
			var trans = wheels[i].wheelPref;
			var colTrans = wheels[i].collider.transform;
			// The model is cast down from the collider centre over suspension plus radius (0.3 +
			// 0.35 = 0.65 for these wheels). On a hit it sits one radius above the hit point;
			// otherwise it hangs at full suspension travel.
			var origenRaycast = colTrans.TransformPoint(wheels[i].collider.center);
			
			if(Physics.Raycast(origenRaycast, -colTrans.up, out hit, wheels[i].collider.suspensionDistance+wheels[i].collider.radius)) {
				trans.position = hit.point+colTrans.up*wheels[i].collider.radius;
			}else{
				trans.position = origenRaycast-colTrans.up*wheels[i].collider.suspensionDistance;
		    	
			}
			
			trans.rotation = colTrans.rotation*Quaternion.Euler(wheels[i].rotationValue, wheels[i].collider.steerAngle, 0);
			// One rpm is 6 degrees per second, since rpm / 60 * 360 = rpm * 6.
			wheels[i].rotationValue += wheels[i].collider.rpm*6*Time.deltaTime;
			
			
			WheelHit hitMark;
			wheels[i].collider.GetGroundHit(out hitMark);
			// A grounded wheel that slips sideways by more than 8 or forward by more than 0.3
			// (both times the time scale) extends its skid trail, using the point from the raycast
			// above. slip is overwritten for each wheel in turn, so FixedUpdate sees the value
			// from the last wheel in the array.
			if(Mathf.Abs(hitMark.sidewaysSlip) > 8f*Time.timeScale && skid && wheels[i].collider.isGrounded
			|| Mathf.Abs(hitMark.forwardSlip) > 0.3f*Time.timeScale && skid && wheels[i].collider.isGrounded) {
					wheels[i].lastSkidmark = skid.AddSkidMark(hit.point, hit.normal,1,wheels[i].lastSkidmark);
				slip = Mathf.Abs(hitMark.sidewaysSlip)/70;
			}else{
				wheels[i].lastSkidmark = -1;
				slip = 0;
			}
		}	
	}
	
	/// <summary>
	/// This only matters while in the air. Touching road or ramps with ground within 3.5 units
	/// below the ATV's own down axis is a landing; touching anything else, or landing without
	/// ground under that ray, is a crash.
	/// </summary>
	public void OnCollisionEnter (Collision coll) {
		     if(inAir){
			    if(coll.gameObject.tag == "road" || coll.gameObject.tag == "ramps"){
			    	if(Physics.Raycast(transform.position, -transform.up, 3.5f)){
				    	inAir = false;
				    }else{
				    	anim.SetBool("crash", true);
						timerCrash = Time.time;
						crash = true;
				    }
			    }else{
			    	anim.SetBool("crash", true);
					timerCrash = Time.time;
					crash = true;
				}
		     }
		 }
		 
		 /// <summary>
		 /// Any contact that lasts clears inAir.
		 /// </summary>
		 public void OnCollisionStay(Collision collStay){
		 		if(inAir)inAir = false;
		 }
		 
		 /// <summary>
		 /// Only leaving an object tagged "ramps" puts the ATV in the air.
		 /// </summary>
		 public void OnCollisionExit(Collision collExit){
		  	if(collExit.gameObject.tag == "ramps"){
			     	inAir = true;
			}
		 }
		 
		 /// <summary>
		 /// The wait re-enables the manual respawn after 3 seconds.
		 /// </summary>
		 public IEnumerator repsFunc() {
		        yield return new WaitForSeconds (3);

		        canRespawn = true;
		    }

}
