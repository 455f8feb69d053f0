using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This manages our trophy data on unlocking trophies and also loading and getting icon names, prefabs and locked lists.
/// </summary>
public class TrophyDataManager : MonoBehaviour {
	
	/// <summary>
	/// The instance.
	/// </summary>
	private static TrophyDataManager instance = null;
	
	/// <summary>
	/// Gets the instance.
	/// </summary>
	/// <value>
	/// The instance.
	/// </value>
	public static TrophyDataManager Instance {
		get {
			return instance;
		}
	}
	
	/// <summary>
	/// The trophy data.
	/// </summary>
	public TrophyData[] trophyData;
	
	/// <summary>
	/// The path to the trophy prefabs.
	/// </summary>
	public string trophyPrefabPath;
	
	/// <summary>
	/// The trophy queue used when all trophies are unlocked.
	/// </summary>
	private List<TrophyData> trophyQueue;
	
	/// <summary>
	/// The unlocked trophy.
	/// </summary>
	private GameObject unlockedTrophy;
	
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		// Loads every trophy's saved state at wake, before any query.
		instance = this;
		foreach(TrophyData trophyItem in trophyData) {
			trophyItem.Load();
		}
	}
	
	
	/// <summary>
	/// Raises the destroy event.
	/// </summary>
	void OnDestroy() {
		if(this.Equals(instance)) {
			instance = null;
		}
	}
	
	
	/// <summary>
	/// Gets the trophy icon names.
	/// </summary>
	/// <returns>The trophy icon names.</returns>
	public string[] GetTrophyIconNames() {
		// Keeps trophy order. Locked entries become empty strings, which the part menu shows as
		// locked icons.
		string[] returnStrings = new string[trophyData.Length];
		for(int i = 0; i < trophyData.Length; i++) {
			if(trophyData[i].IsUnlocked) {
				returnStrings[i] = trophyData[i].IconName;
			}
			else {
				returnStrings[i] = string.Empty;
			}
		}
		return returnStrings;
	}
	
	
	
	/// <summary>
	/// Gets the trophy prefab with the specified trophy number.
	/// </summary>
	/// <param name="trophyNumber">The trophy number.</param>
	/// <returns>The trophy prefab.</returns>
	public GameObject GetTrophyPrefab(int trophyNumber) {
		// Out-of-range numbers are logged and return null.
		if(trophyData.Length == 0 || trophyNumber >= trophyData.Length || trophyNumber < 0) {
			Debug.LogError("Cannot get trophy for trophy number: "+trophyNumber);
			return null;
		}
		// Loads from Resources at the prefab path plus the ID. The path needs its trailing
		// separator.
		return (Resources.Load(trophyPrefabPath+trophyData[trophyNumber].TrophyID, typeof(GameObject)) as GameObject);
	}	
			
	
	/// <summary>
	/// Gets the trophy prefab by using the specified trophy Data item.
	/// </summary>
	/// <param name="trophyDataItem">The trophy Data item.</param>
	/// <returns>The trophy prefab.</returns>
	public GameObject GetTrophyPrefab(TrophyData trophyDataItem) {
		return (Resources.Load(trophyPrefabPath+trophyDataItem.TrophyID, typeof(GameObject)) as GameObject);
	}
	
	
	/// <summary>
	/// Gets the trophy prefab with the specified trophy ID.
	/// </summary>
	/// <returns>The trophy prefab.</returns>
	/// <param name="trophyID">Trophy ID.</param>
	public GameObject GetTrophyPrefab(string trophyID) {
		foreach(TrophyData trophyDataItem in trophyData) {
			if(trophyDataItem.TrophyID == trophyID) {
				return GetTrophyPrefab(trophyDataItem);
			}
		}
		Debug.LogError("Cannot find trophy for trophy ID: "+trophyID);
		return null;
	}
	
	
	public TrophyData[] GetLockedParts() {
		ArrayList trophyList = new ArrayList();
		for( int i = 0; i<trophyData.Length; i++)
		{
			if( !(trophyData[i].IsUnlocked) )
			{
				trophyList.Add( trophyData[i] );
			}
		}
		return (TrophyData[])trophyList.ToArray( typeof(TrophyData) );
	}

    //Gets currently unlocked trophy
    public GameObject GetUnlockedTrophy()
    {
        // Gives the result once and then clears it, so a second call returns null.
        GameObject unlockedTrophyKeep = unlockedTrophy;
        unlockedTrophy = null;
        return unlockedTrophyKeep;
    }
	
	
	/// <summary>
	/// Determines whether any trophies unlocked.
	/// </summary>
	/// <returns>true if trophy unlocked; otherwise false.</returns>
	public bool IsAnyTrophiesUnlocked() {
		foreach(TrophyData trophyItem in trophyData) {
			if(trophyItem.IsUnlocked) {
				return true;
			}
		}
		return false;
	}
	
	
	/// <summary>
	/// Unlocks the first locked trophy, or picks a random trophy when all are unlocked.
	/// </summary>
	public void UnlockTrophy() {
		ArrayList lockedTrophyList = new ArrayList();
		foreach(TrophyData trophyItem in trophyData) {
			if(!trophyItem.IsUnlocked) {
				lockedTrophyList.Add(trophyItem);
			}
		}
		int chosenTrophy = -1;
		// Always unlocks the first locked trophy in array order, so unlocks follow a fixed order.
		if(lockedTrophyList.Count > 0) {			
			chosenTrophy = 0;
			TrophyData trophyItem = lockedTrophyList[chosenTrophy] as TrophyData;
			trophyItem.Unlock ();
			unlockedTrophy = GetTrophyPrefab(trophyItem);
		}
		else {
			// Init queue
			if(trophyQueue == null || trophyQueue.Count == 0) {
				trophyQueue = new List<TrophyData>(trophyData);
			}
			chosenTrophy = Random.Range(0, trophyQueue.Count);
			unlockedTrophy = GetTrophyPrefab(trophyQueue[chosenTrophy]);
			trophyQueue.RemoveAt(chosenTrophy);
		}
	}
}
