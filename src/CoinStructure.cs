using UnityEngine;
using System.Collections;

public class CoinStructure : MonoBehaviour {
	#region Serialized members
	[SerializeField]
	private bool validAfterNull;
	[SerializeField]
	[PAEnumMask]
	private SupportedType supported = SupportedType.Car;
	
	[Header("After validation")]
	[SerializeField]
	private CoinStructure[] validAfter = new CoinStructure[0];
	[SerializeField]
	private CoinStructure[] invalidAfter = new CoinStructure[0];

	[Header("Modifiers and points")]
	[SerializeField]
	private SpreadModifier[] modifiers = new SpreadModifier[0];
	[SerializeField]
	private Vector2[] positions = new Vector2[5];
	#endregion
	
	#region Public methods and properties
	/// <summary>
	/// X values are scaled from structure units into spline time by xDistance; y stays in world
	/// units.
	/// </summary>
	public Vector2[] GetPositions(float xDistance) {
		ArrayList arrayList = new ArrayList();
		
		// Retrive the supported modification
		SpreadModifier modification = GetSupportedSpread();
		
		for (int i = 0; i < positions.Length; i++) {
			Vector2 pos = positions[i];
			// Account for wished distance between coins on the x axis
			pos.x *= xDistance;
			if (modification != null) {
				// Modify the horizontal and vertical position
				Vector2 modifier = modification.GetModification(i);
				modifier.x *= xDistance;
				pos += modifier;
			}
			arrayList.Add(pos);
		}
		return (Vector2[])arrayList.ToArray(typeof(Vector2));
	}
	
	public bool IsValidForUsage(CoinStructure previous) {
		// If the previous structure is null and this is valid after null, all good
		if (validAfterNull && previous == null) {
			return true;
		}
		
		// If we have any specifically valid structures 
		if (validAfter.Length != 0 && System.Array.IndexOf(validAfter, previous) == -1) {
			// We don't have the previous structure in the valid ones
			return false;
		}
		
		// If we have any specifically invalid structures 
		if (invalidAfter.Length != 0 && System.Array.IndexOf(invalidAfter, previous) != -1) {
			// This previous structure is in the invalid list
			return false;
		}
		
		// Support for previous and null
		return true;
	}
	
	public bool IsSupported() {
		return IsSupported(supported);
	}
	#endregion

	#region Private mehtods
	private SpreadModifier GetSupportedSpread() {
		// Return the first valid modifier
		for (int i = 0; i < modifiers.Length; i++) {
			if (IsSupported(modifiers[i].type)) {
				return modifiers[i];
			}
		}
		return null;
	}
	
	/// <summary>
	/// Matches the current vehicle against a flag mask; with no vehicle nothing is supported, so no
	/// coins spawn.
	/// </summary>
	private static bool IsSupported(SupportedType supportedType) {
		// If we dont have a vehicle to check the coins for we return no support
		VehicleController vehicleController = VehicleController.Instance;
		if (vehicleController == null) {
			return false;
		}
		
		// There needs to be specific check for flying vehicles
		VehicleFlightController vehicleFlightController = vehicleController.GetComponentInChildren<VehicleFlightController>();
		if (vehicleFlightController != null) {
			if (vehicleFlightController.Type == VehicleFlightType.Plane && EChasisTypeExtension.ContainsMask(supportedType, SupportedType.Plane)) {
				return true;
			}
			if (vehicleFlightController.Type == VehicleFlightType.Helicopter && EChasisTypeExtension.ContainsMask(supportedType, SupportedType.Helicopter)) {
				return true;
			}
		}

		// Turbos and jumps are only valid if the vehicle supports it.
		if (vehicleController.HasControl(ControlButtonType.Jump) && EChasisTypeExtension.ContainsMask(supportedType, SupportedType.Jump)) {
			return true;
		}
		
		if (vehicleController.HasControl(ControlButtonType.Turbo) && EChasisTypeExtension.ContainsMask(supportedType, SupportedType.Turbo)) {
			return true;
		}

		// Default is if there is no flight controller (it's a car)
		return vehicleFlightController == null && EChasisTypeExtension.ContainsMask(supportedType, SupportedType.Car);
	}
	#endregion
	
	#region Editor
	// We want to show the structures in the editor
	void OnDrawGizmosSelected() {
		Vector3 cubeSize = new Vector3(.2f, .2f, .2f);
		
		Vector3 origin = transform.position;
		origin.y = 0;

		// Draw all the modifier gizmos
		for (int i = 0; i < modifiers.Length; i++) {
			SpreadModifier modifier = modifiers[i];
			
			Gizmos.color = modifier.color;
			
			for (int j = 0; j < positions.Length; j++) {
				// Gizmos show raw structure units, without the xDistance scaling used at spawn
				// time.
				Gizmos.DrawCube(origin + (Vector3)(positions[j] + modifier.GetModification(j)), cubeSize);
			}
		}
		
		// White cubes for all the normal spawn points
		Gizmos.color = Color.white;
		
		for (int j = 0; j < positions.Length; j++) {
			Gizmos.DrawCube(origin + (Vector3)positions[j], cubeSize);
		}
	}
	#endregion

	#region Enums and classes
	[System.Serializable]
	public class SpreadModifier {
		[PAEnumMask]
		public SupportedType type;
		[PAEnumMask]
		public SupportedSpread spread;
		public float horizontal;
		public float vertical;
		public Color color = Color.white;
		
		public Vector2 GetModification(int index) {
			Vector2 modification = Vector2.zero;
			if (EChasisTypeExtension.ContainsMask(spread, SupportedSpread.Horizontal)) {
				// Offsets grow linearly with the point index, so point 3 with horizontal 0.5 moves
				// 1.5.
				modification.x = horizontal * index;
			}
			if (EChasisTypeExtension.ContainsMask(spread, SupportedSpread.Vertical)) {
				modification.y = vertical * index;
			}
			return modification;
		}
	}
	public enum SupportedSpread : byte {
		Horizontal = 1, Vertical = 2
	}
	/// <summary>
	/// Flag values so several vehicle types can share one mask.
	/// </summary>
	public enum SupportedType : byte {
		Car = 1, Jump = 2, Helicopter = 4, Plane = 8, Turbo = 16
	}
	#endregion
}
