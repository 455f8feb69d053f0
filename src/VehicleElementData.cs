using UnityEngine;

/// <summary>
/// This holds the vehicle element prefab id.
/// </summary>
[System.Serializable]
public class VehicleElementData {
	
	/// <summary>
	/// The vehicle element ID.
	/// </summary>
	public string vehicleElementID;
}
