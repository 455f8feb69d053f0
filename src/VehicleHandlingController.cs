/*
 * Drives the vehicle's rigidbody along the track on each physics step, from Init until a
 * finish-line stop. A coroutine refreshes currentPos every 0.1 s to the spline parameter nearest a
 * point 9 units ahead. FixedUpdate steers toward that spline point and sets wheel motor and brake
 * torques from the drive flag. It also applies plane or helicopter lift, performs jumps, levels
 * the body in the air and caps speed. ToggleAction and Jump set the flags FixedUpdate reads, and
 * StopVehicle brakes the wheels. Modifiers looked up in Init by the decoration part's id supply
 * mass, torques, pitch and speed limits.
 */
using System;
using System.Collections;
using UnityEngine;

public class VehicleHandlingController : MonoBehaviour
{
	#region private variables
	
	private static VehicleHandlingController instance;
	[SerializeField] private Transform[]					wheelModelTransforms;
	[SerializeField] private Transform						sphereTransform;
	
	[SerializeField]
	private float							maxSpeed = 15;
	[SerializeField] [Header("Air")]
	private float							upForce;
	
	[SerializeField]
	private float							maximumHeight = 10;
	
	/// <summary>
	/// Spline parameter the vehicle steers toward; reset to 0 in Init and updated only by
	/// CoGetNearestPoint.
	/// </summary>
	private float							currentPos;
	
    /// <summary>
    /// FixedUpdate needs both flags set. StopVehicle clears controlsEnabled, and clears isActive
    /// only at the finish line.
    /// </summary>
    private bool							isActive;
    private bool							controlsEnabled;
    private bool 							drive;
	private bool 							jump;
	private bool 							hover;

	private VehicleWheelController			wheelController;
	private VehicleFlightController			flightController;
	
	private int								layerMask;
	/// <summary>
	/// Set while inside a trigger tagged NoBrakeZone. There, coasting leaves brake torques at their
	/// previous values instead of applying brakes.
	/// </summary>
	private bool							noBrakeZone;

	private VehicleSpeedModifier 			speedModifier;
	private VehicleModifier					modifier;
	#endregion
	
	//~ ------------------------------------------------------------------------------------------  
	
	#region public variables
	
	public static VehicleHandlingController Instance
	{
		get { return instance; }
	}
	
	public VehicleWheelController WheelController
	{
		get { return wheelController; }
	}
	
	#endregion
	
	//~ ------------------------------------------------------------------------------------------
	
	#region private monobehaviour methods
	
	private void Awake()
	{
		instance = this;
		
		// Bit for the Track layer, so the ground raycast ignores everything else.
		layerMask = 1 << LayerMask.NameToLayer("Track");
	}

	private void OnDestroy()
	{
		if (this.Equals(instance))
		{
			instance = null;
		}
	}

	private void FixedUpdate()
	{
	    // Past this check, wheelController and modifier are dereferenced, so Init must have run
	    // with a wheel controller present.
	    if (!isActive || !controlsEnabled)
		{
	        return;
		}

        Vector3 velocity = rigidbody.velocity;
        velocity.y = 0;
        
        // Horizontal speed 7 is the audio threshold. The 0.4 volume test adds hysteresis, so
        // tweens start or stop once per crossing rather than on every step.
        if (velocity.magnitude > 7 && audio.volume < 0.4f)
        {
        	StartAudio(true);
        }
        
        if (velocity.magnitude < 7 && audio.volume > 0.4f)
        {
        	StopAudio();
        }
        
        float sqrMagnitude = rigidbody.velocity.sqrMagnitude;

	    var pos = TrackBuilderController.Instance.Spline.getPointOnPath(currentPos);
	    // The target point is flattened to the body's height, so steering changes only yaw.
	    pos.y = rigidbody.position.y;
	    var dirEuler = transform.rotation.eulerAngles;
	    // Yaw that turns local +X, the direction of travel, toward the target; pitch and roll keep
	    // their current values.
	    dirEuler.y = Quaternion.FromToRotation(Vector3.right, pos - transform.position).eulerAngles.y;
	 
	    var angle = Vector3.Angle(transform.right, pos - transform.position);
		// AutomaticDrive makes the wheels drive without player input.
		bool useDrive = drive || wheelController.AutomaticDrive;
		
		// Mass is reapplied each step from the modifier.
		rigidbody.mass = modifier.Mass;
		
		float maximumSpeed = maxSpeed;
		if (speedModifier.MaximumSpeedModifierEnabled)
		{
			maximumSpeed = speedModifier.MaximumSpeed;
		}
		
		for (int i = 0; i < wheelController.BackWheelColliders.Length; i++)
		{
			if (useDrive)
			{
				wheelController.BackWheelColliders[i].brakeTorque = 0;
			}
			else
			{
				if ( !noBrakeZone) 
				{
					wheelController.BackWheelColliders[i].brakeTorque = modifier.BreakTorque;
				}

			}
		}
		float distanceToGround = GetDistanceToGround();
		for (int i = 0; i < wheelController.FrontWheelColliders.Length; i++)
		{
			if (useDrive)
			{
				wheelController.RotateWheels(modifier.WheelRotationSpeed * Time.deltaTime);
				
				wheelController.FrontWheelColliders[i].brakeTorque = 0;
				// Torque falls linearly with steering angle: 0° gives full torque, 22.5° half, 45°
				// none, and beyond 45° it turns negative. Example: MotorTorque 100, angle 9,
				// acceleration 1 gives 80.
				wheelController.FrontWheelColliders[i].motorTorque = modifier.MotorTorque * ((45 - angle) / 45) * speedModifier.Acceleration;
			}
			else
			{
				if ( !noBrakeZone) wheelController.FrontWheelColliders[i].brakeTorque = modifier.BreakTorque;
				wheelController.FrontWheelColliders[i].motorTorque = 0;
			}
		}
		
		// Air
		if (flightController != null && flightController.Type == VehicleFlightType.Plane)
		{
			if (useDrive)
			{
				if (distanceToGround < maximumHeight)
				{
					// Lift is upForce × (speed²/max²) × 0.5. Example: upForce 100, speed 7.5, max
					// 15 gives 100 × 0.25 × 0.5 = 12.5.
					rigidbody.AddForce(Vector3.up * (upForce * ((sqrMagnitude / (maximumSpeed * maximumSpeed)) * 0.5f)));
				}
				
				if ( !wheelController.AreWheelsGrounded())
				{
					// Pushes the plane forward only while its wheels are off the ground.
					rigidbody.AddForce(transform.right * 60);
				}
			}
			else
			{
				// Without drive, a force opposing velocity slows the plane.
				rigidbody.AddForce(-rigidbody.velocity);
			}
		}
		
		if (jump)
		{
			// Jumps only near the ground, but the flag is cleared either way, so an out-of-range
			// request is dropped. The force is in world axes.
			if (distanceToGround < modifier.MaximumJumpHeight)
			{
				SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Jump);
				rigidbody.AddForce(new Vector3(1000,500,0));
				rigidbody.AddRelativeTorque(Vector3.back, ForceMode.VelocityChange);
			}
			jump = false;
		}
		
		// Chopper
		if (flightController != null && flightController.Type == VehicleFlightType.Helicopter)
		{
			if (hover)
			{
				if (distanceToGround < maximumHeight)
				{
					rigidbody.AddForce(new Vector3(0, upForce, 0));
				}
				
				if (useDrive && !wheelController.AreWheelsGrounded())
				{
					rigidbody.AddForce(transform.right * 60);
				}
				
				// Nose tilt is applied only while roll stays within 15° of level, and it grows
				// with the speed ratio.
				if (rigidbody.rotation.eulerAngles.z > 345 || rigidbody.rotation.eulerAngles.z < 15)
				{
					rigidbody.AddRelativeTorque(new Vector3 (0, 0, -50 * (sqrMagnitude / (maximumSpeed * maximumSpeed))));	
				}
			}
			
			// Above the ceiling, horizontal velocity eases to 0 at rate 10×dt unless driving.
			// Upward velocity is removed; while hovering it is set to the amount gravity removes
			// in one step, 9.81 × 0.02 ≈ 0.196 with default settings.
			if (distanceToGround >= maximumHeight)
			{
				Vector3 vel = rigidbody.velocity;
				
				if (!useDrive)
				{
					vel.x = Mathf.Lerp(vel.x, 0, Time.deltaTime * 10);
					vel.z = Mathf.Lerp(vel.z, 0, Time.deltaTime * 10);
				}
				
				if (vel.y > 0)
				{
					vel.y = 0;
					if (hover)
					{
						vel.y = -Physics.gravity.y * Time.fixedDeltaTime;
					}
				}
				rigidbody.velocity = vel;
			}
		}
		
		// Airborne above 1.5 units, spin is cancelled, and pitch and roll ease 1% per step toward
		// the nearer of 0 or 360. Example: 350 becomes 350.1.
		if (!wheelController.AreWheelsGrounded() && distanceToGround > 1.5f)
		{
			rigidbody.angularVelocity = Vector3.zero;
			dirEuler.x = dirEuler.x > 180 ? Mathf.Lerp(dirEuler.x, 360, 0.01f) : Mathf.Lerp(dirEuler.x, 0, 0.01f);
			dirEuler.z = dirEuler.z > 180 ? Mathf.Lerp(dirEuler.z, 360, 0.01f) : Mathf.Lerp(dirEuler.z, 0, 0.01f);
		}
		
		// Wheel models spin only on player drive input, not AutomaticDrive, turning 10° per step.
		if (drive) {
			Vector3 rotVec = new Vector3(0, 0, -10);
			for(int i = 0; i < wheelModelTransforms.Length; i++)
			{				
				wheelModelTransforms[i].Rotate(rotVec);
			}
		}
		
		// Turn rate is 60 × (0.5 + 0.5 × speed²/max²) °/s: 30 at rest and 60 at maximum speed.
		rigidbody.MoveRotation(Quaternion.RotateTowards(rigidbody.rotation, Quaternion.Euler(dirEuler), Time.deltaTime * 60 * (0.5f + ((sqrMagnitude / (maximumSpeed * maximumSpeed)) * 0.5f))));

        // Flying vehicles are capped in full 3D. Ground vehicles are capped only when their
        // horizontal speed passes the maximum, and only horizontally, so falling speed is unaffected.
        if (sqrMagnitude > (maximumSpeed * maximumSpeed))
        {
			if (flightController != null)
			{
        		rigidbody.velocity = rigidbody.velocity.normalized * maximumSpeed;
			}
			else if (velocity.sqrMagnitude > (maximumSpeed * maximumSpeed))
			{
				Vector3 vel = rigidbody.velocity;
				vel.y = 0;
				vel.Normalize();
				vel *= maximumSpeed;
				vel.y = rigidbody.velocity.y;
				rigidbody.velocity = vel;
			}
		}
	}
	
	private void OnTriggerEnter(Collider hit)
	{
		// The flag stays set until the matching exit.
		if(hit.CompareTag("NoBrakeZone"))
		{
			noBrakeZone = true;
		}
	}

	private void OnTriggerExit(Collider hit)
	{
		if (hit.CompareTag("NoBrakeZone"))
		{
			noBrakeZone = false;
		}
	}
	
	#endregion
	
	//~ ------------------------------------------------------------------------------------------
	
	#region public methods
	
	public void Init()
	{
		InitComponents();
		
		// Every control flag and the spline position reset, so Init can restart a run.
		isActive = controlsEnabled = true;
		drive = false;
		jump = false;
		hover = false;
		noBrakeZone = false;
		currentPos = 0;

		if (wheelController != null)
		{
			rigidbody.centerOfMass = transform.InverseTransformPoint(wheelController.CenterMass.position);
		}
		
		// Includes inactive children. Bodies marked DontTouchRigidbody are skipped, and other
		// child bodies are unparented so they simulate independently.
		Rigidbody[] rbs = GetComponentsInChildren<Rigidbody>(true);
		foreach (var rb in rbs) 
		{
			if (rb.GetComponent<DontTouchRigidbody>() != null) continue;
			rb.isKinematic = false;
			if (rb != rigidbody) rb.transform.parent = null;
		}
		
		rigidbody.WakeUp();
		
		if(VehicleLegsController.Instance) VehicleLegsController.Instance.Init();

		VehicleTruckLightController truckLights = GetComponentInChildren<VehicleTruckLightController>();
		if (truckLights != null)
		{
			truckLights.Activate();
		}
		
		GarageTrackController.Instance.OpenDoor();
		
		// Started by name so StopVehicle can stop it by the same name.
		StartCoroutine("CoGetNearestPoint");
		
		// Both modifiers are keyed by the decoration part's id, which is empty when there is none.
		// The speed modifier starts disabled until turbo.
		string id = VehicleController.Instance.GetPartId(VehiclePartCategoryData.VehiclePartCategory.Decoration);
		modifier 		= SpeedModifierManager.Instance.GetModifier(id);
		speedModifier 	= SpeedModifierManager.Instance.GetSpeedModifier(id);
		speedModifier.Enable(false);
		
	}
	
	private void StartAudio(bool reset = true)
	{
		// Legged and flying vehicles are skipped, so their audio is not tweened here.
		if (VehicleLegsController.Instance || flightController != null) return;
		
		Go.killAllTweensWithTarget(audio);
		
		GoTweenConfig volumeConfig = new GoTweenConfig().floatProp("volume", 1f).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		// Target pitch is the product of both modifiers' pitch.
		GoTweenConfig pitchConfig = new GoTweenConfig().floatProp("pitch", modifier.Pitch * speedModifier.Pitch).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		// A fresh start drops pitch to 0.5 before ramping up; turbo passes false to retune without
		// that drop.
		if (reset) audio.pitch = 0.5f;
		
		Go.to(audio, 0.2f, volumeConfig);
		Go.to(audio, 0.2f, pitchConfig);
	}
	
	private void StopAudio()
	{
		if (VehicleLegsController.Instance || flightController != null) return;
		
		Go.killAllTweensWithTarget(audio);
		
		GoTweenConfig volumeConfig = new GoTweenConfig().floatProp("volume", 0f).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		GoTweenConfig pitchConfig = new GoTweenConfig().floatProp("pitch", 0.3f).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate);
		
		Go.to(audio, 0.4f, volumeConfig);
		Go.to(audio, 0.4f, pitchConfig);
	}
	
	public void StartVehicle()
	{
		controlsEnabled = true;
		
		if (VehicleLegsController.Instance != null && VehicleLegsController.Instance.gameObject != null)
		{
			VehicleLegsController.Instance.Init();	
		}
	}
	
	public void StopVehicle(bool isFinishLine)
	{
		// Every wheel is braked. A stop that is not at the finish line only suspends controls, so
		// StartVehicle can resume.
		controlsEnabled = false;
		drive = false;
		jump = false;
		hover = false;
		
		for (int i = 0; i < wheelController.BackWheelColliders.Length; i++)
		{
			wheelController.BackWheelColliders[i].brakeTorque = modifier.BreakTorque;
			wheelController.BackWheelColliders[i].motorTorque = 0;
		}
		
		for(int i = 0; i < wheelController.FrontWheelColliders.Length; i++)
		{
			wheelController.FrontWheelColliders[i].brakeTorque = modifier.BreakTorque;
			wheelController.FrontWheelColliders[i].motorTorque = 0;
		}
		
		if (VehicleTurboController.Instance != null)
		{
			VehicleTurboController.Instance.Stop();
		}
		if (VehicleLegsController.Instance != null && VehicleLegsController.Instance.gameObject != null)
		{
			VehicleLegsController.Instance.Stop();
		}

		if (VehicleChopperController.Instance != null)
		{
			VehicleChopperController.Instance.StopRotor();
		}
		
		if (wheelController != null)
		{
			wheelController.ToggleSound(false);
		}
		
		StopAudio();
		
		if (!isFinishLine) return;
		
		isActive = false;
		StopCoroutine("CoGetNearestPoint");
		
		VehicleLightController vehicleLight = GetComponentInChildren<VehicleLightController>();
		if (vehicleLight != null)
		{
			vehicleLight.StopLights();
		}
	}
	
	public void ToggleAction (ControlButtonType type, bool toggleBool)
	{
		// Input is ignored while controls are disabled; Jump() bypasses this check.
		if (!controlsEnabled) return;
		
		switch (type)
		{
		case ControlButtonType.Drive:
			drive = toggleBool;
			
			// A local kick on pressing drive, only when grounded and time is not paused;
			// helicopters are excluded.
			if (toggleBool && (Time.timeScale > 0) && wheelController != null && wheelController.AreWheelsGrounded())
			{
				if (flightController == null || flightController.Type != VehicleFlightType.Helicopter)
				{
					rigidbody.AddRelativeForce(new Vector3(180,180,0));
				}
			}
			// Wheel sound is toggled only for vehicles without flight.
			if (wheelController != null && flightController == null)
			{
				wheelController.ToggleSound(toggleBool);
			}
			break;
		case ControlButtonType.Jump:
			// Trucks play an animation instead of the physics jump.
			VehicleTruckController truckController = GetComponentInChildren<VehicleTruckController>();
			if (toggleBool)
			{
				if (truckController != null)
				{
					truckController.StartJumpAnimation();
				}
				else
				{
					jump = true;
				}
			}
			break;
		case ControlButtonType.Hover:
			hover = toggleBool;
			if (hover)
			{
				// Hover requires VehicleChopperController.Instance to exist.
				VehicleChopperController.Instance.StartRotor();
			}
			else
			{
				VehicleChopperController.Instance.StopRotor();
			}
			break;
		case ControlButtonType.Speaker:
			
			// Acts only on press.
			if (toggleBool)
			{
				VehicleLightController vehicleLight = GetComponentInChildren<VehicleLightController>();
				if (vehicleLight != null)
				{
					vehicleLight.Toggle();
				}
				else
				{
					SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Horn);
				}
			}
			
			break;
		case ControlButtonType.Turbo:
			speedModifier.Enable(toggleBool);
			if (VehicleTurboController.Instance != null)
			{
				if (toggleBool)
				{
					VehicleTurboController.Instance.Ignite();
				}
				else
				{
					VehicleTurboController.Instance.Stop();
				}
			}
			
			// While driving, audio is retuned so pitch picks up the turbo multiplier.
			if (drive)
			{
				StartAudio(false);
			}
			
			break;
			
		default:
			break;
		}
	}
	
	public void Jump()
	{
		jump = true;	
	}
	
	private IEnumerator CoGetNearestPoint ()
	{
		while (true)
		{
			currentPos = GetNearestPointOnSpline();
			yield return new WaitForSeconds(0.1f);
		}
	}

    /// <summary>
    /// Local search from currentPos for the spline parameter whose flattened point is nearest a
    /// target 9 units ahead. It steps 0.001 forward while the distance improves, then backward from
    /// the best point. It stops on the second miss, within distance √0.05 ≈ 0.22, or after 20
    /// steps. That limits movement to 0.02 per call, 0.2 per second.
    /// </summary>
    float GetNearestPointOnSpline()
	{
        var r = currentPos;
        var l = r;
        const float DELTA = 0.001f;
        const float epsilon = 0.05f;
        var target = transform.position + transform.right * 9f;
        var forward = true;

        var lPos = TrackBuilderController.Instance.Spline.getPointOnPath(r);
		lPos.y = target.y;
		
        for (var i = 0; i < 20; i ++)
        {
            if ( ( lPos - target).sqrMagnitude < epsilon)
                break;

            l += forward ? DELTA : -DELTA;
            lPos = TrackBuilderController.Instance.Spline.getPointOnPath(l);
			lPos.y = target.y;
            var rPos = TrackBuilderController.Instance.Spline.getPointOnPath(r);
			rPos.y = target.y;

            if ((lPos - target).sqrMagnitude < (rPos - target).sqrMagnitude)
            {
                r = l;
            }
            else if (forward)
            {
                forward = false;
                l = r;
            }
            else
            {
                break;
            }
        }
        return r;
	}
	
	#endregion
	
	//~ ------------------------------------------------------------------------------------------
	
	#region private methods
	
	private void InitComponents()
	{
		wheelController 	= GetComponentInChildren<VehicleWheelController>();
		flightController 	= GetComponentInChildren<VehicleFlightController>();
	}
	
	private float GetDistanceToGround()
	{
		// The ray starts 0.4 units above the pivot and reaches 200 units. With no Track hit it
		// returns 10000, so far-from-ground branches apply.
		Ray ray = new Ray(transform.position + Vector3.up * 0.4f, Vector3.down * 200f);
		RaycastHit hit;

		return (Physics.Raycast(ray, out hit, 200f, layerMask)) ? hit.distance : 10000f;
	}
	
	#endregion
}
