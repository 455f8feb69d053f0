/*
 * Inspector pair of a control button type and its anchor, exposed read-only so a vehicle part can
 * declare which controls it adds.
 */
using UnityEngine;

[System.Serializable]
public class VehiclePartControlData
{
	[SerializeField]
	private ControlButtonType type;
	[SerializeField]
	private ControlButtonAnchor anchor;

	public ControlButtonType Type{ get { return type; } }
	public ControlButtonAnchor Anchor { get { return anchor; } }
}
