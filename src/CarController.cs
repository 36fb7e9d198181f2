using System;
using UnityEngine;

public enum JWheelDrive{
	Front,
	Back,
	All
}

public class CarController : MonoBehaviour {
	/// <summary>
	/// Each entry covers efficiencyTableStep rpm, so 22 entries span 0 to 5500; for example, 1800
	/// rpm gives index 7, which is 1.0.
	/// </summary>
	private float[] efficiencyTable=new float[]{.6f,.65f,.7f,.75f,.8f,.85f,.9f,1,1,.95f,.8f,.7f,.6f,.5f,.45f,.4f,.36f,.33f,.30f,.20f,.10f,.05f};
	private float efficiencyTableStep=250f; // rpm covered by each entry of the efficiency table
	public GameObject checkForActive;
	private Vector3 ilkpozisyon;
	public bool geri;
	public Transform wheelFR;
	public Transform wheelFL;
	public Transform wheelBR;
	public Transform wheelBL;
	public Direction direksiyon;
	private class WheelData{
		public Transform transform;			// cache of transform
		public GameObject go;				// cache of gameobject
		public WheelCollider col;			// cache of wheelcollider
		public Vector3 startPos;			// starting local position
		public float rotation;				// current rotation
		public float maxSteer;				// how much does the wheel turn?
		public bool motor;					// does this wheel apply engine force?
	}

	public float suspensionDistance = 0.2f;		// wheel axis distance from root of "axle"
	public float springs = 1000f;				// how stiff the suspension is. Note: if it's too low the wheel will have too much travel and will defy joint limits, if too stiff it may cause crazy behaviour
	public float dampers = 2f;					// how fast the spring goes back to normal
	public float wheelRadius = 0.25f;			// wheel radius - thickness on the axle
	public float FrontWheelRadius = 1.5f;				
	public float BackWheelRadius = 1.5f;					
	public float torque = 100.0f;				// engine torque
	public float brakeTorque = 2000f;
	public float wheelWeight = 3.0f;			// mass of (each) wheel 
	public Vector3 shiftCentre = new Vector3(0f, 0f, 0f);	// applied addative to centre of mass of the vehicle. This can affect how the vehicle handles.
	public float maxSteerAngle = 30f;			// max wheel angle
	public float shiftDownRPM = 1500.0f;		// all automatic :) when does it change down
	public float shiftUpRPM = 2500.0f;			// all automatic :) when does it change up
	public float idleRPM = 500.0f;				// idle rpm, used for the engine sound pitch
	public float fwdStiffness = 0.1f;	//how hard the wheels need to go forward unless it is slipping
	public float swyStiffness = 0.1f;	//how hard the wheels need to turn sideways unless it is slipping
	public bool isTractor;
	public bool brakeButton;
	/// <summary>
	/// currentGear indexes this array; index 0 is reverse with a negative ratio.
	/// </summary>
	public float[] gears = new float[]{-10f, 9.0f, 6f, 4.5f, 3f, 2.5f};  // first one is reverse
	public bool automatic = true;
	public JWheelDrive wheelDrive;				
	public float killEngineSoundTimeout = 3f;	// how long after entering idle that the sound is still playing for
	public int currentGear = 1;
	public float speed;

	float totaldist;
	float rpmtodist = 1f/60f;	// 1 rpm = 1 m/min, in m/s
	float wantedRPM = 0;
	float motorRPM = 0;
	float killEngine = 0;
	bool brake = false;
	float shiftDelay = 0;
	WheelData[] wheels;
	AudioSource audioSource;

	// setup all the wheel parameters
	WheelData SetWheelParams(Transform wheel, float maxSteer, bool motor){

		if (wheel == null){
			throw new System.Exception("wheel not connected to script!");
		}

		WheelData r = new WheelData();

		GameObject g = new GameObject("WheelCollider");
		g.transform.parent=transform;
		g.transform.position = wheel.position;
		WheelCollider col = (WheelCollider)g.AddComponent(typeof(WheelCollider));
		col.motorTorque = 0;

		r.transform = wheel;
		r.go = g;
		r.col = col;
		r.startPos = g.transform.localPosition;
		r.maxSteer = maxSteer;
		r.motor = motor;

		return r;
	}
	// a few properties you can query the car
	public float CurrentSpeed{ get{ return rigidbody.velocity.magnitude*3.6f; }}
	public int CurrentGear{get{ return currentGear; }}
	public float MotorRPM{get{return motorRPM;}} 
	public bool MotorRunning{get{return audioSource.isPlaying;}} // is the engine making any sound
	public float TotalDistance{get{return totaldist;}}

	// setup all the constants from the editor
	void Start () {

		// Order is FR, FL, BR, BL; the tractor branch treats index 2 and above as back wheels.
		wheels = new WheelData[4];

		bool front = (wheelDrive == JWheelDrive.Front) || (wheelDrive == JWheelDrive.All);
		bool back = (wheelDrive == JWheelDrive.Back) || (wheelDrive == JWheelDrive.All);
		wheels[0] = SetWheelParams(wheelFR, maxSteerAngle, front);
		wheels[1] = SetWheelParams(wheelFL, maxSteerAngle, front);
		wheels[2] = SetWheelParams(wheelBR, 0, back);
		wheels[3] = SetWheelParams(wheelBL, 0, back);

		if(isTractor){
			for(int i=0;i<4;i++){
				WheelData wd = wheels[i];
				WheelCollider col = wd.col;
				col.suspensionDistance	= suspensionDistance;
				JointSpring js = col.suspensionSpring;
				js.spring	= springs;
				js.damper	= dampers;
				col.suspensionSpring = js;
				if(i>=2)
					col.radius	= BackWheelRadius;
				else
					col.radius	= FrontWheelRadius;
				col.mass	= wheelWeight;
				WheelFrictionCurve fric = col.forwardFriction;
				fric.asymptoteValue = 5000.0f;
				fric.extremumSlip = 2f;
				fric.asymptoteSlip = 20f;
				fric.stiffness = fwdStiffness;
				col.forwardFriction = fric;
				fric = col.sidewaysFriction;
				fric.asymptoteValue = 7500.0f;
				fric.asymptoteSlip = 2f;
				fric.stiffness = swyStiffness;
				col.sidewaysFriction = fric;
			}
		}
		else{
			foreach(WheelData wd in wheels){
				
				WheelCollider col = wd.col;

				col.suspensionDistance	= suspensionDistance;

				JointSpring js = col.suspensionSpring;
				js.spring	= springs;
				js.damper	= dampers;
				col.suspensionSpring = js;

				col.radius	= wheelRadius;
				col.mass	= wheelWeight;

				WheelFrictionCurve fric = col.forwardFriction;
				fric.asymptoteValue = 5000.0f;
				fric.extremumSlip = 2f;
				fric.asymptoteSlip = 20f;
				fric.stiffness = fwdStiffness;
				col.forwardFriction = fric;
	
				fric = col.sidewaysFriction;
				fric.asymptoteValue = 7500.0f;
				fric.asymptoteSlip = 2f;
				fric.extremumValue = 9000000f;
				fric.stiffness = swyStiffness;
				col.sidewaysFriction = fric;
			}
		}

		// Added once at start, so later edits to shiftCentre have no effect.
		rigidbody.centerOfMass += shiftCentre;
		audioSource = (AudioSource)GetComponent(typeof(AudioSource)); // Get the AudioSource component if it has one
		if (audioSource == null){  // just a little check...
			Debug.Log("No audio source, add one to the car with looping engine noise (but can be turned off");
		}
	}
	void Update(){
		
	}
	// use shift up
	public void ShiftUp(){
		float gt = Time.timeSinceLevelLoad;
		// The shared lockout is one second after shifting up but only 0.1 s after shifting down.
		if(gt < shiftDelay){	// can't shift at a silly rate of knots
			return;
		}

		if (currentGear < gears.Length-1){
			currentGear++;
			shiftDelay = gt+1;
		}
	}
	// use shift down
	public void ShiftDown(){
		float gt = Time.timeSinceLevelLoad;
		if(gt < shiftDelay){	// can't shift at a silly rate of knots
			return;
		}

		// Shifting down from gear 1 enters reverse at gear 0.
		if (currentGear > 0){
			currentGear--;
			shiftDelay = gt+.1f;
		}
	}

	void FixedUpdate() {
		
		float dt = Time.fixedDeltaTime;	// just a little variable save for later
		float steerAngle = 0;	// steering is on a scale of -1 to +1. Can come from many places
		float accel = 0;	// acceleration is on a scale of 0-1. Brake is on a scale of 0-1. Can come from many places.
		// With checkForActive assigned but inactive, the car holds the brake with no steering or
		// throttle.
		brake = true;
		if(checkForActive==null || checkForActive.active){
			steerAngle = -direksiyon.GetAngle();
			accel = speed;
			brake = brakeButton;
		}
		// The else-if chain allows at most one shift per physics step; negative input in gear 1
		// selects reverse, and positive input in reverse selects gear 1.
		if(automatic && currentGear == 1 && accel<0){
			ShiftDown(); // automatics will automatically shift for you
		}else
		if(automatic && currentGear == 0 && accel>0){
			ShiftUp(); // automatics will automatically shift for you
		}else
		if(automatic && (motorRPM > shiftUpRPM) && accel >0){
			ShiftUp(); // automatics will automatically shift for you
		}else
		if(automatic && (motorRPM < shiftDownRPM) && (currentGear > 1)){
			ShiftDown(); // automatics will automatically shift for you
		}
		
		// convert the accel to rpm: clamp between idle and lowest gear, blend for a bit, clamp above
		if(automatic && currentGear == 0){
			// Flipped in reverse so negative input still yields positive wanted rpm.
			accel = -accel;
		}
		// Negative input still in gear 1, for example during the shift lockout, brakes instead of
		// driving.
		if(currentGear == 1 && accel < 0f){
			brake = true;
			accel = 0f;
			wantedRPM = 0f;
		}
		// Moves 10% of the way toward 5500 × accel each step; from 0 at full throttle, that is
		// 550, then 1045.
		wantedRPM = 5500.0f * accel *.1f + wantedRPM * 0.9f;
		float rpm = 0f;
		int rpmcount = 0;
		bool floorContact = false;
		foreach(WheelData wd in wheels){

			// get the wheel combider
			WheelCollider col = wd.col;

			if (wd.motor){
				rpm += col.rpm; // add up all motor wheels rpm
				rpmcount++;
			}

			// update rotation angle of wheel - so it actually spins:
			wd.rotation = Mathf.Repeat(wd.rotation + dt * col.rpm * 360.0f / 60.0f, 360f);

			// update angle
			wd.transform.localRotation = Quaternion.Euler(wd.rotation, col.steerAngle, 0.0f);

			// move transform to wheel location using the ground hit
			Vector3 lp = wd.transform.localPosition;
			WheelHit hit;
			if (col.GetGroundHit(out hit)){
				// Places the wheel centre one radius above the contact point along the car's up
				// axis.
				lp.y -= Vector3.Dot(wd.transform.position - hit.point, transform.up) - col.radius;
				floorContact = floorContact || wd.motor;
			}else{
				// Without ground contact, the wheel hangs at full suspension extension.
				lp.y = wd.startPos.y-suspensionDistance;
			}
			wd.transform.localPosition = lp;
		}

		if(rpmcount>1){
			rpm/=rpmcount;
		}
		// calculate the traveled distance assuming 1 rpm = 1 m/min on a newly made Car(tm) :) - so multiply by mileage to get distance I guess :)
		totaldist+= rpm * rpmtodist * dt;
		// lerp the motor value as opposed to snapping it - so you dont lose revs when changing gear
		motorRPM = 0.95f * motorRPM + 0.05f * Mathf.Abs(rpm*gears[currentGear]);
		if (motorRPM > 5500.0f)
			motorRPM = 5500.0f;

		int index = (int)(motorRPM/efficiencyTableStep);
		if(index >= efficiencyTable.Length)
			index = efficiencyTable.Length-1;
		if(index < 0)
			index = 0;
		// using the torque curve - adjust the torque (power) of the engine
		float newTorque = torque * gears[currentGear] * efficiencyTable[index];

		// apply torque, brakes and steering
		foreach(WheelData wd in wheels){

			WheelCollider col = wd.col;
			
			if (wd.motor)
			{
				// Torque is cut while the wheel already spins faster than wantedRPM.
				if(Mathf.Abs(col.rpm) > Mathf.Abs(wantedRPM))
				{
					col.motorTorque = 0;
				}
				else
				{
					float curTorque = col.motorTorque;
					// Forward settles at newTorque; with geri, T = 0.7T − 0.1N settles at
					// −newTorque/3.
					if (!geri)
						col.motorTorque = curTorque*.9f + newTorque*0.1f;
					if (geri)
						col.motorTorque = curTorque*.7f - newTorque*.1f;
				}
			}
			col.brakeTorque = brake?brakeTorque:0;

			// Back wheels have maxSteer 0, so they never steer.
			col.steerAngle = steerAngle * wd.maxSteer;
		}

		//////SOUND - update the audiosource - pitch = 1 at idle, 3.5 at shift up. rev noise => pitch
		if (audioSource != null){
			// Requires shiftUpRPM > idleRPM; with 500 and 2500, 500 rpm gives pitch 1, 1300 gives
			// 2, and 2500 gives 3.5.
			float ap = Mathf.Clamp( 1.0f + ((( motorRPM - idleRPM) / (shiftUpRPM - idleRPM))/0.4f), 1.0f, 10.0f );
			audioSource.pitch = ap;
			if (motorRPM > 100){
				if (!audioSource.isPlaying){
					audioSource.Play();
				}
				// Sound continues for killEngineSoundTimeout seconds after rpm falls to 100 or
				// below.
				killEngine = Time.time+killEngineSoundTimeout;	// reset when to kill the engine sound
			}else{
				// stop engine noise when it lands, stops the crazy build up of revs in mid air and then suddenly landing
				if (audioSource.isPlaying){
					if (Time.time > killEngine){
						audioSource.Stop();
					}
				}
			} // else engine isn't running, no sound to do!
		} // else no engine sounds :(
	} // void FixedUpdate

	public void OnGUI(){
	}

} // class
