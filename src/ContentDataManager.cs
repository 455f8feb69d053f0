using UnityEngine;

public class ContentDataManager : MonoBehaviour {
	private static ContentDataManager instance;
	
	#region Public methods and properties
	public static ContentDataManager Instance { get { return instance; } }
	#endregion
	
	#region Monobehaviour messages
	void Awake() {
		// Singelton
		instance = this;
	}

	void OnDestroy() {
		// Singelton
		if (Equals(instance)) {
			instance = null;
		}
	}
	#endregion
	
	#region Unlock new content
	public int NumberLockedParts() {
		// Count the locked parts
		int locked = 0;
		locked += VehiclePartDataManager.Instance.GetLockedParts().Length;
		locked += MiniFigurePartDataManager.Instance.GetLockedParts().Length;
		return locked;
	}
	
	/// <summary>Unlocks a new content part. Do not call without checking if we have any parts left to unlock,
	/// this is handled in the buttons.</summary>
	public IUnlockableData UnlockContent() {
		if (NumberLockedParts() <= 0) {
			Debug.LogError("Cannot unlock content. All content is unlocked");
			return null;
		}
		
		// Do some fancy calculations to check which managers has the fewest unlocked parts so in order to unlock as many
		// diffrent items as possible.
		float vehiclePartPercent = (float)VehiclePartDataManager.Instance.GetLockedParts().Length / (float)VehiclePartDataManager.Instance.GetParts().Length;
		float miniFigPercent = (float)MiniFigurePartDataManager.Instance.GetLockedParts().Length / (float)MiniFigurePartDataManager.Instance.GetParts().Length;
      
		if (vehiclePartPercent > miniFigPercent) {
			return VehiclePartDataManager.Instance.UnlockNewPart();
		} else {
			return MiniFigurePartDataManager.Instance.UnlockNewPart();
		}
	}
	
	/// <summary>Used to check if the currently saved game data is from the 3D version of the game or the updated 2D version.
	/// If the 2d update is detected, selected unlocked content will try to unlock and match as good as possible against the 
	/// old set. Like the Aparments are new but the game data from the 3D version would have a save for the Appartments part, 
	/// at that time called Suburb.</summary>
	public bool IsUpdatedForm2DVersion() {
		// Only the presence of this key is checked, not its value.
		return PlayerPrefs.HasKey("trophy_Barn");
	}
	#endregion
	#region Unlock every content debug
	/// <summary>
	/// Debug helper; each Unlock may save its own data set on every call.
	/// </summary>
	public void UnlockEverything () {
		// Vehicle parts
		UnlockAllVehicleParts();
		
		// Mini fig parts
		UnlockAllMinifigs();
		
		// New trophies
		UnlockAllTrophies();
	}
	
	private void UnlockAllVehicleParts() {
		// Get all locked parts, unlock'em one by one.
		VehiclePartData[] locked = VehiclePartDataManager.Instance.GetLockedParts();
		for (int i = 0; i < locked.Length; i++) {
			locked[i].Unlock();
		}
	}
	
	private void UnlockAllMinifigs() {
		// Get all locked parts, unlock'em one by one.
		MiniFigurePartData[] locked = MiniFigurePartDataManager.Instance.GetLockedParts();
		for (int i = 0; i < locked.Length; i++) {
			locked[i].Unlock();
		}
	}
	
	private void UnlockAllTrophies() {
		// Get all locked parts, unlock'em one by one.
		NewTrophyData[] locked = NewTrophyDataManager.Instance.GetLockedParts();
		for (int i = 0; i < locked.Length; i++) {
			locked[i].Unlock();
		}
	}
	#endregion
}
