/// <summary>
/// Combines the abilities of a set of parts into one settings object. A flag turns on if any part
/// enables it, then a second pass turns jump or fly off if any part forbids it, so a forbid always
/// wins whatever the order. One-shot and toggle actions have no forbid check, and an empty set
/// leaves every flag off.
/// </summary>
public class VehicleSettings {
	private bool isJumpEnabled;
	private bool isFlyEnabled;
	private bool isOneShotActionEnabled;
	private bool isToggeleActionEnabled;
	
	public VehicleSettings(VehicleElementController[] elementControllers) {
		foreach (VehicleElementController vehicleElement in elementControllers) {
			if (vehicleElement.isJumpEnabled) {
				isJumpEnabled = true;
			}
			if (vehicleElement.isFlyEnabled) {
				isFlyEnabled = true;
			}
			if (vehicleElement.isOneShotActionEnabled) {
				isOneShotActionEnabled = true;
			}
			if (vehicleElement.isToggleActionEnabled) {
				isToggeleActionEnabled = true;
			}
		}
		
		foreach (VehicleElementController vehicleElement in elementControllers) {
			if (vehicleElement.isJumpForbidden) {
				isJumpEnabled = false;
			}
			if (vehicleElement.isFlyForbidden) {
				isFlyEnabled = false;
			}
		}
	}

	public bool IsJumpEnabled {
		get { return isJumpEnabled; }
	}

	public bool IsFlyEnabled {
		get { return isFlyEnabled; }
	}
	
	public bool IsOneShotActionEnabled {
		get { return isOneShotActionEnabled; }
	}
	
	public bool IsToggeleActionEnabled {
		get { return isToggeleActionEnabled; }
	}
}
