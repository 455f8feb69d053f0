/*
 * Exposes an inspector-set flight type for the handling controller.
 */
using System;
using UnityEngine;

public class VehicleFlightController : MonoBehaviour
{
	[SerializeField]
	private VehicleFlightType type;
	
	public VehicleFlightType Type
	{
		get { return type; }
	}
}
