using UnityEngine;

/// <summary>
/// Moves the camera toward a target set by the current mode and the vehicle position, using a lerp
/// factor that eases toward each mode's speed.
/// </summary>
public class CameraController : MonoBehaviour {
	private static CameraController instance;
	
	#region Public methods and properties
	public static CameraController Instance { get { return instance; } }
	#endregion

	#region Private members
	[SerializeField]
	private CameraMode mode;
	
	private float lerpTime;
	
	private CameraMode defaultMode;
	private Vector3 defaultPosition;
	private Quaternion defaultRotation;
	
	private float yModifier;
	#endregion

	#region Monobehaviour messages
	void Awake() {
		// Singelton
		instance = this;
		
		// Store the default setup
		defaultMode = mode;
		defaultPosition = transform.position;
		defaultRotation = transform.rotation;
		
		// Aspect ratios wider than 5:3 get the camera lifted by 0.8 in the close-up modes.
		if (Camera.main.aspect > 1.6666666f) {
			// Use higher zoom correction for higher resolutions
			yModifier = .8f;
		}
	}

	void OnDestroy() {
		// Singelton
		if (Equals(instance)) {
			instance = null;
		}
	}

	void FixedUpdate() {
		// Retrieve the default setup
		Vector3 position = defaultPosition;
		Vector3 rotation = defaultRotation.eulerAngles;
		// Starting from the current lerpTime means the target only changes when a branch below
		// sets it.
		float targetLerpTime = lerpTime;
		
		// Set the target position, rotation and targetLerpTime depending if a vehicle is present
		if (VehicleController.Instance != null) {		
			// Vehicle is present
			targetLerpTime = 0.02f;
			
			Vector3 vehiclePosition = Vector3.zero;
			
			// Retrieve the vehicle part position
			if (VehicleController.Instance != null && VehicleController.Instance.transform != null) {
				vehiclePosition = VehicleController.Instance.transform.position;
			}
		
			// The camera target
			position = vehiclePosition;
			
			// Default the rotation
			rotation = transform.localRotation.eulerAngles;
			
			// Base the target position from the current mode
			switch (mode) {
				case CameraMode.CarCloseUp:
					position += new Vector3(0, 6.5f + yModifier, -16);
					rotation = new Vector3(22, 0, 0);				
					targetLerpTime = 0.02f;
				break;
				
				case CameraMode.CarCloseUpLargeDecoration:
					position += new Vector3(0, 8 + yModifier, -19);
					rotation = new Vector3(22, 0, 0);				
					targetLerpTime = 0.04f;
				break;
				
				case CameraMode.CarCloseUpLarge:
					position += new Vector3(0, 6.5f + yModifier, -19);
					rotation = new Vector3(22, 0, 0);				
					targetLerpTime = 0.04f;
				break;
				
				case CameraMode.CarFollowing:
					position.x += 11;
					position.y += 13;
					position.z += -25;
					rotation = new Vector3(20, 0, 0);				
					targetLerpTime = 0.1f;
				break;
				
				case CameraMode.CarFollowingFixedZ:
					position.x += 11;
					position.y += 13;
					// Z is set absolutely rather than offset, so the camera stays on a fixed depth
					// plane whatever the vehicle's z.
					position.z = -28;
					rotation = new Vector3(20, 0, 0);				
					targetLerpTime = 0.1f;
				break;
			}
		} else {
			// Vehicle not available
			targetLerpTime = 0.02f;
			// Do nothing because we use default setup values
		}
		
		// lerpTime itself drifts 1% per step toward the target, so speed changes between modes are
		// gradual rather than instant.
		lerpTime = Mathf.Lerp(lerpTime, targetLerpTime, 0.01f);
		
		// Move the camera
		rigidbody.MovePosition(Vector3.Lerp(transform.position, position, lerpTime));
		rigidbody.MoveRotation(Quaternion.Lerp(transform.localRotation, Quaternion.Euler(rotation), lerpTime));
	}
	#endregion

	#region Public methods and properties
	public void SetCameraMode(CameraMode mode) {
		// Switching between the two following modes drops the factor to 0.04, briefly slowing the
		// camera so the change is not abrupt.
		if (this.mode == CameraMode.CarFollowing || this.mode == CameraMode.CarFollowingFixedZ) {
			// Slow down the camera
			if (mode == CameraMode.CarFollowing || mode == CameraMode.CarFollowingFixedZ) {
				lerpTime = 0.04f;
			}
		}
		this.mode = mode;
	}
	
	public void ResetPosition() {
		// Wild state to set position directly instead of lerping to it
		lerpTime = 0;
		
		// We set it to default setups directly, will be overriden next frame if needed
		mode = defaultMode;
		transform.position = defaultPosition;
		transform.rotation = defaultRotation;
	}
	#endregion
}
