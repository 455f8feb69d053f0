/*
 * Switches a course object on only when the vehicle's level type matches its chassis mask and, if
 * a control is set, the vehicle has that control (includesControlType true) or lacks it (false).
 */
using UnityEngine;

public class TrackElementActivator : MonoBehaviour
{
	[SerializeField] private ControlButtonType controlType;
	[SerializeField] [PAEnumMask] private EChasisType chasisType = EChasisType.Four;
	[SerializeField] private bool includesControlType = true;

	private void Awake()
	{
		// Editor only
		if(VehicleController.Instance == null)
		{
			return;
		}

		VehicleController vehicle = VehicleController.Instance;

		bool isActive = vehicle.GetLevelType().ContainsMask(chasisType);
		if(controlType != ControlButtonType.None)
		{
			isActive &= vehicle.HasControl(controlType) == includesControlType;
		}

		gameObject.SetActive(isActive);
	}
}
