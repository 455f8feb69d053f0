/*
 * Forwards an NGUI button's press and release to the vehicle handling as the action of its
 * serialized type.
 */
using UnityEngine;

public class UIControlButtonController : MonoBehaviour
{
	[SerializeField]
	private ControlButtonType type;

	public ControlButtonType Type
	{
		get { return type; }
	}

	private void OnPress(bool press)
	{
		VehicleHandlingController.Instance.ToggleAction(type, press);
	}
}
