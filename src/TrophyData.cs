using UnityEngine;

/// <summary>
/// This holds trophy id, icon name, ingame sprite name, trophy landscape position and also locked/unlocked status with methods to load/save it from playerprefs.
/// </summary>
[System.Serializable]
public class TrophyData {
	
	/// <summary>
	/// The key is prefix plus ID, so IDs must be unique or trophies share one saved state.
	/// </summary>
	private const string trophyDataPrefix = "trophy_";
	
	[SerializeField]
	private string trophyID;
	 
	[SerializeField]
	private string iconName;
	
	[SerializeField]
	private string ingameSpriteName;
	
	[SerializeField]
	private Vector3 trophyLandscapePosition;
	
	/// <summary>
	/// Not serialized, so it comes only from Load. It defaults to locked.
	/// </summary>
	private bool isUnlocked;
	
	public string TrophyID {
		get {
			return trophyID;
		}
	}
	
	public string IconName {
		get {
			return iconName;
		}
	}

	public string IngameSpriteName {
		get {
			return ingameSpriteName;
		}
	}
	
	public Vector3 TrophyLandscapePosition {
		get {
			return trophyLandscapePosition;
		}
	}
	
	public bool IsUnlocked {
		get {
			return isUnlocked;
		}
	}
	
	
	/// <summary>
	/// Saves at once. PlayerPrefs.Save is not called here.
	/// </summary>
	public void Unlock() {
		isUnlocked = true;
		Save ();
	}
		
	
	/// <summary>
	/// Load this instance.
	/// </summary>
	public void Load() {
		// A missing key leaves the current state as it is. Only "1" means unlocked.
		if(PlayerPrefs.HasKey(trophyDataPrefix+trophyID)) {
			string trophyDataValue = PlayerPrefs.GetString(trophyDataPrefix+trophyID);
			isUnlocked = (trophyDataValue == "1") ? true : false;
		}
	}
	
	
	/// <summary>
	/// Saves this instance.
	/// </summary>
	public void Save() {
		string trophyDataValue = (isUnlocked) ? "1" : "0";
		PlayerPrefs.SetString(trophyDataPrefix+trophyID, trophyDataValue);
	}

}
