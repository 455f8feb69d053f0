/*
 * Makes the camera trail a vehicle. FollowVehicle sets the target and a right-hand limit.
 * FixedUpdate eases toward the target on each physics step, and UnfollowVehicle sets x and y back
 * to 0.
 */
using UnityEngine;

public class LegacyCameraController : MonoBehaviour {
	public Transform 	vehicleTransform;
	
	Transform			thisTransform;
	
    float 	mostRightPosition;
	
	DeviceOrientation orientation;
	
	public LegacyCameraController() {
	}
	
	public void FollowVehicle(Transform vehicleTransform) {
		GoalController goalController = FindObjectOfType(typeof(GoalController)) as GoalController;
		// The camera centre may go no further right than half a screen width short of the goal's
		// right edge. This needs DisplayInfo.Init to have run.
		mostRightPosition = goalController.GetRightMostPosition() - (DisplayInfo.worldBorders.width * 0.5f);
				
		this.vehicleTransform = vehicleTransform;
	}
	public void UnfollowVehicle() {
		vehicleTransform = null;
		Vector3 _pos = thisTransform.position;
		_pos.x = 0f;
		_pos.y = 0f;
		thisTransform.position = _pos;
	}
	
	void Awake() {
		if(Utilities.IsIpad()) {
			GetComponent<Camera>().orthographicSize = 12f;
		}
	}
	
	void Start() {
		thisTransform = transform;
	}
	
	void FixedUpdate() {
		if(vehicleTransform == null) {
			return;
		}
		
		float _followX = 10f;
		float _followY = 1f;
		
		// The new x is x + (vehicle - x + 10) / 10, so the camera settles 10 units ahead of the
		// vehicle. Example: camera at 0 and vehicle at 20 gives 3. Y settles 1 unit above the
		// vehicle, closes a quarter of the gap on each step and stays at -1 or above.
		float _newX = Mathf.Min(thisTransform.position.x - _followX + (vehicleTransform.position.x - (thisTransform.position.x - _followX)) / 10f + _followX, mostRightPosition);
		float _newY = Mathf.Max(thisTransform.position.y - _followY + (vehicleTransform.position.y - (thisTransform.position.y - _followY)) / 4f + _followY, -1f);
		
		Vector3 _pos = thisTransform.position;
		_pos.x = _newX;
		_pos.y = _newY;
		thisTransform.position = _pos;
	}

	float GetBackgroundWidth() {
		float _newWidth = 0f;
		
		return _newWidth;
	}
}
