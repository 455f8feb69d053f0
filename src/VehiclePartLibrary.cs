/*
 * Holds the prefab lists for the four part categories and exposes a single instance through
 * Instance. On Awake it loads each prefab's saved unlock state. Other code looks parts up by
 * category and index or ID, asks whether all or any parts are unlocked, and unlocks a random
 * locked part.
 */
using UnityEngine;
using System.Collections;

public class VehiclePartLibrary : MonoBehaviour {
	/// <summary>
	/// Set by the most recent Awake and cleared only by that same object's OnDestroy.
	/// </summary>
	private static VehiclePartLibrary instance;
	
	public GameObject[] bottomPrefabs;
	public GameObject[] wheelPrefabs;
	public GameObject[] frontPrefabs;
	public GameObject[] backPrefabs;
	
	public static VehiclePartLibrary Instance {
		get { return instance; }
	}
	
	private void Awake() {
		instance = this;
		
		LoadVehicleElementCategory(bottomPrefabs);
		LoadVehicleElementCategory(wheelPrefabs);
		LoadVehicleElementCategory(frontPrefabs);
		LoadVehicleElementCategory(backPrefabs);
	}
	
	private void OnDestroy() {
		if (this.Equals(instance)) {
			instance = null;
		}
	}
	
	public VehicleElementController[] GetVehicleElementControllers(VehicleElementCategory elementCategory) {
		GameObject[] vehicleElementsForCategory = GetElementsForCategory(elementCategory);
		VehicleElementController[] vehicleElementControllers = new VehicleElementController[vehicleElementsForCategory.Length];
		for (int i = 0; i < vehicleElementsForCategory.Length; ++i) {
			vehicleElementControllers[i] = vehicleElementsForCategory[i].GetComponent<VehicleElementController>();
		}
		return vehicleElementControllers;
	}
	
	public GameObject GetVehiclePartPrefab(VehicleElementCategory partCategory, int partID) {
		// Direct index lookup; an index outside the category's array throws.
		return GetElementsForCategory(partCategory)[partID];
	}
	
	/// <summary>
	/// Returns the first prefab whose ID matches, or logs the ID and returns null when none does.
	/// </summary>
	public GameObject GetVehiclePartPrefab(VehicleElementCategory partCategory, string partID) {
		GameObject[] elements = GetElementsForCategory(partCategory);
		foreach (GameObject element in elements) {
			if (element.GetComponent<VehicleElementController>().vehicleElementID == partID) {
				return element;
			}
		}
		Debug.Log("Couldn't find vehicle element with id: " + partID);
		return null;
	}
	
	public bool IsVehicleElementUnlocked(VehicleElementCategory partCategory, int partID) {
		return GetElementsForCategory(partCategory)[partID].GetComponent<VehicleElementController>().IsUnlocked;
	}
	
	// returns icon name of the unlocked element
	public string UnlockVehicleElementAndReturnIconName() {
		// Walks index levels from 0 up to the longest category's length, gathering the locked
		// parts at that index in all four categories. It unlocks a random part from the first
		// level that has any and flags it just unlocked. For example, if every index 0 is unlocked
		// but bottom[1] and wheel[1] are locked, one of those two is chosen. Returns an empty
		// string when nothing is locked.
		int largestCategory = Mathf.Max(bottomPrefabs.Length, Mathf.Max(wheelPrefabs.Length, Mathf.Max(frontPrefabs.Length, backPrefabs.Length)));
		ArrayList lockedElementControllers = new ArrayList();
		for (int i = 0; i < largestCategory; ++i) {
			AddLockedVehicleElementToArray(lockedElementControllers, bottomPrefabs, i);
			AddLockedVehicleElementToArray(lockedElementControllers, wheelPrefabs, i);
			AddLockedVehicleElementToArray(lockedElementControllers, frontPrefabs, i);
			AddLockedVehicleElementToArray(lockedElementControllers, backPrefabs, i);
			
			if (lockedElementControllers.Count > 0) {
				int randomID = Random.Range(0, lockedElementControllers.Count);
				VehicleElementController vehicleElementController = lockedElementControllers[randomID] as VehicleElementController;
				vehicleElementController.Unlock(true);
				
				return vehicleElementController.iconName;
			}
		}
		
		return string.Empty;
	}
	
	public bool IsAllVehicleElementsUnlocked() {
		// All four categories must be fully unlocked; an empty category counts as fully unlocked.
		if (!IsAllUnlockedForCategory(bottomPrefabs) || !IsAllUnlockedForCategory(wheelPrefabs) || !IsAllUnlockedForCategory(frontPrefabs) || !IsAllUnlockedForCategory(backPrefabs)) {
			return false;
		}
		return true;
	}
	
	public bool IsAnyVehicleElementsUnlocked() {
		// Parts unlocked from the start are ignored, so this is true only once some other part has
		// been unlocked.
		if (IsAnyUnlockedForCategory(bottomPrefabs) || IsAnyUnlockedForCategory(wheelPrefabs) || IsAnyUnlockedForCategory(frontPrefabs) || IsAnyUnlockedForCategory(backPrefabs)) {
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Every prefab must carry a VehicleElementController, because Load reads its persisted state
	/// into that component.
	/// </summary>
	private void LoadVehicleElementCategory(GameObject[] vehicleElements) {
		for (int i = 0; i < vehicleElements.Length; ++i) {
			VehicleElementController vehiclePartController = vehicleElements[i].GetComponent<VehicleElementController>();
			vehiclePartController.Load();
		}
	}
	
	/// <summary>
	/// An unknown category yields an empty array, so searches on it find nothing.
	/// </summary>
	private GameObject[] GetElementsForCategory(VehicleElementCategory partCategory) {
		switch (partCategory) {
			case VehicleElementCategory.Bottom:
				return bottomPrefabs;
			case VehicleElementCategory.Wheel:
				return wheelPrefabs;
			case VehicleElementCategory.Front:
				return frontPrefabs;
			case VehicleElementCategory.Back:
				return backPrefabs;
			default:
				return new GameObject[0];
		}
	}
	
	private bool IsAllUnlockedForCategory(GameObject[] vehicleElements) {
		foreach (GameObject prefab in vehicleElements) {
			if (!prefab.GetComponent<VehicleElementController>().IsUnlocked) {
				return false;
			}
		}
		return true;
	}
	
	private bool IsAnyUnlockedForCategory(GameObject[] vehicleElements) {
		foreach (GameObject prefab in vehicleElements) {
			if (prefab.GetComponent<VehicleElementController>().IsUnlocked && !prefab.GetComponent<VehicleElementController>().isUnlockedFromStart) {
				return true;
			}
		}
		return false;
	}
	
	private void AddLockedVehicleElementToArray(ArrayList arrayList, GameObject[] vehicleElements, int pos) {
		// A category shorter than pos adds nothing at that level.
		if (pos < 0 || pos >= vehicleElements.Length) {
			return;
		}
			
		VehicleElementController vehicleElementController = vehicleElements[pos].GetComponent<VehicleElementController>();
		if (!vehicleElementController.IsUnlocked) {
			arrayList.Add(vehicleElementController);
		}
	}
}
