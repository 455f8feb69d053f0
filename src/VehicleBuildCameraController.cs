using UnityEngine;

/// <summary>
/// This simply provides instance and cache for camera in build scene.
/// </summary>
public class VehicleBuildCameraController : MonoBehaviour {

	/// <summary>
	/// The instance.
	/// </summary>
	private static VehicleBuildCameraController instance = null;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static VehicleBuildCameraController Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// The camera.
	/// </summary>
	[HideInInspector]
	public Camera camera;
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// The last instance to wake becomes the instance.
		instance = this;
		camera = gameObject.camera;
	}
	
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() {
		// Clears the static only when this object is still the registered one, so a newer instance
		// is not wiped.
		if(this.Equals(instance)) {
			instance = null;
		}
	}
}
