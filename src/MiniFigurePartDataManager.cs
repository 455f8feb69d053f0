using UnityEngine;
using System.Collections.Generic;

public class MiniFigurePartDataManager : IDataManager {
	private const string SAVE_ID = "mini_figs";
    
	private static MiniFigurePartDataManager instance;
	private MiniFigurePartData[] miniFigures;

	#region Public methods and properties
	public static MiniFigurePartDataManager Instance { get { return instance; } }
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

	#region Public methods and properties
	/// <summary>
	/// Order matters: sorting by object name fixes the save order before locked-out content is
	/// removed and saved state is applied.
	/// </summary>
	public override void Init() {
		// Find all miniFigures in the scene
		miniFigures = GetComponentsInChildren<MiniFigurePartData>(false);
		
		// Make sure they are sorted correctly to their ID
		miniFigures = FFTools.SortComponentsByGameObjectName(miniFigures);
		
		// We need to remove the unvalid part of the array from the treasure hunt or people vehicle part
		RemoveContentLockedContent(ref miniFigures);
		
		// Check for save data
		SaveDataString saveData = SaveDataString.Load(SAVE_ID);
		
		// If we dont have a savegame, nothing else will happen
		if (saveData != null) {
			// Iterate over the parts	
			for (int i = 0; i < miniFigures.Length; i++) {
				// Init current instance (enable or disable)
				miniFigures[i].Init(saveData);
			}
		}
	}
	
	public override void Save() {
		// Create a string of all available save strings
		SaveDataString saveData = new SaveDataString(SAVE_ID);
		
		for (int i = 0; i < miniFigures.Length; i++) {
			saveData.Add(miniFigures[i].ID, miniFigures[i].GetSaveString());
		}
		
		// Sve the string to disk
		saveData.Save();
	}
	
	public MiniFigurePartData[] GetParts() {
		return miniFigures;
	}
	
	public MiniFigurePartData[] GetParts(MiniFigurePartCategoryData.MiniFigCategory category) {
		List<MiniFigurePartData> results = new List<MiniFigurePartData>(miniFigures.Length);
		
		foreach (MiniFigurePartData currentMiniFig in miniFigures) {
			if (currentMiniFig.Category == category) {
				results.Add(currentMiniFig);
			}
		}
		
		return results.ToArray();
	}
	
	public MiniFigurePartData[] GetLockedParts() {
		List<MiniFigurePartData> results = new List<MiniFigurePartData>(miniFigures.Length);
		
		foreach (MiniFigurePartData currentMiniFig in miniFigures) {
			if (!currentMiniFig.IsUnlocked) {
				results.Add(currentMiniFig);
			}
		}
		
		return results.ToArray();
	}
	
	public MiniFigurePartData[] GetLockedParts(MiniFigurePartCategoryData.MiniFigCategory category) {
		List<MiniFigurePartData> results = new List<MiniFigurePartData>(miniFigures.Length);
		
		foreach (MiniFigurePartData currentMiniFig in miniFigures) {
			if (currentMiniFig.Category == category && !currentMiniFig.IsUnlocked) {
				results.Add(currentMiniFig);
			}
		}
		
		return results.ToArray();
	}
	
	/// <summary>
	/// Unlocks the first locked part, in name order, in the category with the highest locked share.
	/// </summary>
	public MiniFigurePartData UnlockNewPart() {
		MiniFigurePartCategoryData.MiniFigCategory category = GetCategoryToUnlockFrom();
		
		MiniFigurePartData[] miniFigurePartDatas = GetParts(category);
		foreach (MiniFigurePartData miniFigurePartData in miniFigurePartDatas) {
			if (!miniFigurePartData.IsUnlocked) {
				miniFigurePartData.Unlock();
				return miniFigurePartData;
			}
		}
		
		Debug.LogError("Cannot unlock part in category: " + category);
		return null;
	}
	
	private void UnlockAll() {
		// For debug purpose only
		for (int i = 0; i < miniFigures.Length; i++) {
			miniFigures[i].Unlock();
		}
	}
	#endregion
	
	#region Private methods
	private MiniFigurePartCategoryData.MiniFigCategory GetCategoryToUnlockFrom() {
		MiniFigurePartCategoryData.MiniFigCategory[] categories = System.Enum.GetValues(typeof(MiniFigurePartCategoryData.MiniFigCategory)) as MiniFigurePartCategoryData.MiniFigCategory[];
		float[] categoryPercents = new float[categories.Length];
		for (int i = 0; i < categories.Length; i++) {
			if (categories[i] == MiniFigurePartCategoryData.MiniFigCategory.None) {
				// Ignore defualt
				categoryPercents[i] = 0;
			} else {
				// A category with no parts divides zero by zero and gives NaN, which never wins
				// the comparison below.
				categoryPercents[i] = (float)GetLockedParts(categories[i]).Length / (float)GetParts(categories[i]).Length;
			}
		}
		
		// Starts at index 0, which is None at zero, so if nothing is locked None is returned and
		// UnlockNewPart finds no part.
		int bestIndex = 0;
		// Iterate through the arrays to see which one has the highest share of locked parts
		for (int i = 0; i < categoryPercents.Length; i++) {
			if ((categories[i] != MiniFigurePartCategoryData.MiniFigCategory.None) && categoryPercents[i] > categoryPercents[bestIndex]) {
				bestIndex = i;
			}
		}

		return categories[bestIndex];
	}
	#endregion
}
