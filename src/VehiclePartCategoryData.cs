/*
 * Tags a GameObject with the part category that the VehiclePartData children beneath it report.
 */
using UnityEngine;

public class VehiclePartCategoryData : MonoBehaviour 
{
	/// <summary>
	/// VehiclePartDataManager.UnlockFullVehicle casts 1, 2 and 3 to this enum, so Wheels, Body and
	/// Decoration must keep these values.
	/// </summary>
	public enum VehiclePartCategory { None = 0, Wheels = 1, Body = 2, Decoration = 3 }

	[SerializeField]
	VehiclePartCategory category;
	public VehiclePartCategory Category
	{
		get { return category; }
	}
}
