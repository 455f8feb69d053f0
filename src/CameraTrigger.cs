/*
 * Switches the shared CameraController to this trigger's mode when a collider enters the box; with
 * useOnce set, only the first entry counts.
 */
using UnityEngine;

[RequireComponent (typeof (BoxCollider))]
public class CameraTrigger : MonoBehaviour {
	[SerializeField]
	private CameraMode mode = CameraMode.CarFollowing;              //Chosen camera mode of this trigger
	[SerializeField]
	private bool useOnce = true;
	
	private bool isUsed;

	#region Monobehaviour messages
	void OnTriggerEnter(Collider other) {
		if (isUsed) {
			return;
		}
		
		CameraController.Instance.SetCameraMode(mode);
		isUsed = useOnce;
    }
	#endregion
}
