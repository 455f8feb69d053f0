/*
 * Turns drive, hover, jump and action input into forces on the vehicle's Rigidbody, as far as the
 * VehicleSettings of the LegacyVehicleController on the same object allow. Activate sizes this
 * object's BoxCollider from the bottom part, turns physics on and starts a flip check every two
 * seconds; deactivating stops input and sounds. FixedUpdate applies forces and velocity clamps
 * from the input flags on each physics step. Grounding is tested with a short ray against the
 * Ground layer. Animations are sent to parts found by type: the wheels, and the front part for the
 * rotor and actions.
 */
using UnityEngine;

public class VehicleDriverController : MonoBehaviour 
{
    private static VehicleDriverController instance;
    public static VehicleDriverController Instance
    {
        get
        {
            return instance;
        }
    }
    
	public float accelerationForce=0.0f;
	public Transform centerOfMass;
	
	private LegacyVehicleController vehicleController;
	private Transform myTransform;
	private Rigidbody myRigidbody;
	private int groundLayer;

	private bool isActive;
	private bool isAccelerating;
	private bool isHovering;
	private bool isAction;
	private bool isFlipped;
	
	private Vector3 flippedPosition;
	/// <summary>
	/// If the vehicle moves less than this between two flip checks while upside down, it counts as
	/// stuck.
	/// </summary>
	private float flippedPositionDistanceLimit = 1;
	
	private Vector3 freezeVelocity;
	private Vector3 freezeAngularVelocity;
	
	private float lastStartJumpTime;
	
	private void Awake()
	{
		instance = this;
	}
	
    private void Start()
    {
		// The mask holds only the Ground layer's bit; for example, layer 8 gives 256.
		groundLayer = 1 << LayerMask.NameToLayer("Ground");
        myRigidbody = gameObject.rigidbody;
        myTransform = gameObject.transform;
        vehicleController = GetComponent<LegacyVehicleController>();
		// Rotation is allowed only around Z and there is no movement along Z, which keeps the
		// vehicle in the 2D plane.
		myRigidbody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezePositionZ;
		myRigidbody.collisionDetectionMode = CollisionDetectionMode.Discrete;
		// The body stays kinematic until Activate(true).
		Init();
    }
	
	private void OnDestroy()
	{
		if(this.Equals(instance))
		{
			instance = null;
		}
	}
	
	public void Init()
	{
		ResetValues();
		myRigidbody.isKinematic = true;
	}
	
	public void Respawn()
	{
		myTransform.localRotation = Quaternion.identity;
		myRigidbody.velocity = Vector3.zero;
		myRigidbody.angularVelocity = Vector3.zero;
		
		// Casts straight down from the top of the world borders at the vehicle's x, across their
		// full height.
		Ray ray = new Ray(new Vector3(myTransform.position.x, DisplayInfo.worldBorders.yMax, 0), Vector3.down);
		RaycastHit hit;
		
		if(Physics.Raycast(ray, out hit, DisplayInfo.worldBorders.height, groundLayer))
		{
			// Places the vehicle 4 units above the hit ground so that it drops onto it.
			myTransform.position = new Vector3(myTransform.position.x, hit.point.y+4, myTransform.position.z);
		}
		else
		{
			Debug.LogWarning("Couldn't find ground. Respawning vehicle in y=10");
			myTransform.position = new Vector3(myTransform.position.x, 10, myTransform.position.z);
		}
	}
	
	public void Activate(bool active)
	{
		// ResetValues also clears isActive, so it must run before isActive is assigned.
		ResetValues();
		isActive = active;
		// Cancels any earlier repeating check, so activating twice does not stack them.
		CancelInvoke("CheckFlipped");
		
		if(isActive)
		{
            // A Bottom part is required. The driver collider copies its box and is offset by the
            // part's local position; for example, a center of (0,1,0) on a part at (0,0.5,0) gives
            // (0,1.5,0).
            GameObject bottomElementObject = vehicleController.GetVehicleElement(VehicleElementType.Bottom);
            BoxCollider bottomBoxCollider = bottomElementObject.GetComponent<BoxCollider>();

            BoxCollider driverControllerBoxCollider = GetComponent<BoxCollider>();
            driverControllerBoxCollider.size = bottomBoxCollider.size;
            driverControllerBoxCollider.center = bottomBoxCollider.center + bottomElementObject.transform.localPosition;
            myRigidbody.isKinematic = false;
			myRigidbody.velocity = Vector3.zero;
			myRigidbody.angularVelocity = Vector3.zero;
			myRigidbody.centerOfMass = centerOfMass.transform.localPosition; 
			InvokeRepeating("CheckFlipped", 2.0f, 2.0f);
		}
		else
		{
			// Accelerate(false) also stops the wheel animation, while Hover(false) returns early
			// unless flying is enabled.
			Accelerate(false);
			Hover(false);

			Utilities.GetAudioManager().PlayDriveSound(false);
			Utilities.GetAudioManager().PlayLegsSound(false);
			Utilities.GetAudioManager().PlaySireneSound(false);
			Utilities.GetAudioManager().PlayHeliSound(false);
		}
	}
	
	public void Accelerate(bool accelerate)
	{
		isAccelerating = accelerate;
		RotateWheels(isAccelerating);
		// Vehicles with jumping enabled play the legs sound instead of the drive sound.
		if(!vehicleController.settings.IsJumpEnabled)
		{
			Utilities.GetAudioManager().PlayDriveSound(accelerate);
		}
		else
		{			
			Utilities.GetAudioManager().PlayLegsSound(accelerate);
		}		
		// Pressing accelerate while grounded adds a push of (100,300,0), at most once per 0.5 s.
		// For example, a press at 3.2 s after a push at 2.9 s adds nothing.
		if(accelerate && Time.time-lastStartJumpTime>0.5f && AreWheelsGrounded())
		{
			rigidbody.AddForce(new Vector3(100, 300, 0));
			lastStartJumpTime = Time.time;
		}
	}
	
	public void Hover(bool hover)
	{
		if(!vehicleController.settings.IsFlyEnabled)
		{
			return;
		}
		isHovering = hover;
		RotateChopper(isHovering);
		Utilities.GetAudioManager().PlayHeliSound(hover);
	}
	
	public void Jump()
	{
		if(!vehicleController.settings.IsJumpEnabled)
		{
			return;
		}
		
		if(!isActive || !AreWheelsGrounded())
		{
			return;
		}
		
		Utilities.GetAudioManager().PlayJumpSound();
		
		Vector3 velocity = myRigidbody.velocity;
		velocity.y = 20;
		myRigidbody.velocity = velocity;
		
		Vector3 angularVelocity = myRigidbody.angularVelocity;
		// A z tilt below 180 degrees gets negative spin and any other tilt gets positive spin,
		// which turns the vehicle back toward upright.
		if(myTransform.localRotation.eulerAngles.z<180)
		{
			angularVelocity.z = -0.5f;
		}
		else
		{
			angularVelocity.z = 0.5f;
		}
		
		myRigidbody.angularVelocity = angularVelocity;
	}
	
	public void MakeAction()
	{
		if(!vehicleController.settings.IsOneShotActionEnabled && !vehicleController.settings.IsToggeleActionEnabled)
		{
			return;
		}
		
		if(!isActive)
		{
			return;
		}
		
		// isAction flips on every call, even for one-shot vehicles; for toggle vehicles it sets
		// the toggle state and the siren.
		isAction = !isAction;
		if(vehicleController.settings.IsOneShotActionEnabled)
		{
			OneShotAction();
		}
		if(vehicleController.settings.IsToggeleActionEnabled)
		{
			ToggleAction(isAction);
		}
	}
	
	public void Freeze()
	{
		// Velocities saved here are restored by Unfreeze, so the two calls are meant to be made as
		// a pair.
		freezeVelocity = rigidbody.velocity;
		freezeAngularVelocity = rigidbody.angularVelocity;
		rigidbody.isKinematic = true;
	}
	
	public void Unfreeze()
	{
		rigidbody.isKinematic = false;
		rigidbody.velocity = freezeVelocity;
		rigidbody.angularVelocity = freezeAngularVelocity;
	}
	
	void FixedUpdate()  
	{
        // A kinematic body means the vehicle is inactive or frozen, so no forces are applied.
        if(myRigidbody.isKinematic)
            return;
		
		// Works on a copy of the velocity that is written back once at the end; forces added
		// during this step are not included in it.
		Vector3 velocity = myRigidbody.velocity;
		
		if(isHovering)
		{
			// Below local y 200, hovering adds a constant upward force; at or above it, vertical
			// velocity is zeroed to hold the height.
			if(myTransform.localPosition.y<200)
			{
				myRigidbody.AddForce(Vector3.up*60);	
			}
			else
			{
				velocity.y = 0;
			}
		}
        
		if(isAccelerating)
		{
			if(isHovering || AreWheelsGrounded())
			{
				myRigidbody.AddForce(new Vector3(40, 10, 0));
			}
		}
		
		if(!isAccelerating)
		{
			// Without throttle, x speed drops by 0.5 each step, and the clamp below stops it at 0;
			// for example, 0.3 becomes 0.
			velocity.x -= 0.5f;
		}
		
		// x is limited to -20..14 while accelerating and to 0..14 otherwise, and y is always
		// limited to -30..30.
		if(isAccelerating)
		{
			velocity.x = Mathf.Clamp(velocity.x, -20, 14);
		}
		else
		{
			velocity.x = Mathf.Clamp(velocity.x, 0, 14);
		}
		velocity.y = Mathf.Clamp(velocity.y, -30, 30);
		myRigidbody.velocity = velocity;
		
		if(isHovering && !AreWheelsGrounded())
		{
			// While hovering in the air, a z rotation above 180 gets positive spin and one in
			// 0..180 gets negative spin, both at 0.45, levelling the vehicle; at exactly 0 the
			// spin stops.
			if(myTransform.localRotation.eulerAngles.z>180 && myTransform.localRotation.eulerAngles.z<360)
			{
                myRigidbody.angularVelocity = Vector3.forward * 0.45f;
			}
			else if(myTransform.localRotation.eulerAngles.z>0 && myTransform.localRotation.eulerAngles.z<=180)
			{
				myRigidbody.angularVelocity = -Vector3.forward * 0.45f;
			}
			else
			{
				myRigidbody.angularVelocity = Vector3.zero;
			}
		}
	}
	
	private void ResetValues()
	{
		isActive = false;
		isAccelerating = false;
		isHovering = false;
		isAction = false;
		isFlipped = false;
	}
	
	private void CheckFlipped()
	{
		// Upside down means up.y is below 0. Respawn needs two checks in a row, about 2 s apart,
		// with the vehicle upside down and moving less than the limit; the stored position is
		// updated on each check.
		if(myTransform.up.y<0)
		{
			if(isFlipped)
			{
				if(Vector3.Distance(flippedPosition, myTransform.position)<flippedPositionDistanceLimit)
				{
					isFlipped = false;
					Respawn();
				}
				flippedPosition = myTransform.position;
			}
			else
			{
				isFlipped = true;
				flippedPosition = myTransform.position;
			}
		}
		else
		{
			isFlipped = false;
		}
	}
	
	private bool AreWheelsGrounded()
	{
		// The ray starts one unit above the pivot along local up and reaches 5 units down, so
		// ground up to about 4 units below the pivot counts as grounded.
		return Physics.Raycast(myTransform.position + myTransform.up, -myTransform.up, 5f, groundLayer); 

	}
	
	private void RotateWheels(bool rotate)
	{
		GameObject vehicleElement = vehicleController.GetVehicleElement(VehicleElementType.Wheels);
		VehicleElementController vehicleElementController = vehicleElement.GetComponent<VehicleElementController>();
		vehicleElementController.AnimateVehicleElement(rotate);
	}
	
	private void RotateChopper(bool rotate)
	{
		GameObject vehicleElement = vehicleController.GetVehicleElement(VehicleElementType.Front);
		VehicleElementController vehicleElementController = vehicleElement.GetComponent<VehicleElementController>();
		vehicleElementController.AnimateVehicleElement(rotate);
	}
	
	private void ToggleAction(bool actionBool)
	{
		GameObject vehicleElement = vehicleController.GetVehicleElement(VehicleElementType.Front);
		VehicleElementController vehicleElementController = vehicleElement.GetComponent<VehicleElementController>();
		vehicleElementController.ToggleAction(actionBool);
		Utilities.GetAudioManager().PlaySireneSound(actionBool);
	}
	
	private void OneShotAction()
	{
		GameObject vehicleElement = vehicleController.GetVehicleElement(VehicleElementType.Front);
		VehicleElementController vehicleElementController = vehicleElement.GetComponent<VehicleElementController>();
		vehicleElementController.PlayOneShotAction();
		Utilities.GetAudioManager().PlayHornSound();
	}
}
