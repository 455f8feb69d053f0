/*
 * Keeps the list of vehicle parts, persists their unlock flags under the key "vehicles", and picks
 * which part to unlock next. Init gathers VehiclePartData children, orders them, drops disabled
 * ones and applies saved flags; the query methods then filter that list by category, chassis mask
 * and lock state. UnlockNewPart picks the category with the highest share of locked parts and
 * takes its first locked part in list order. If no Body part of that part's chassis type is
 * unlocked yet, it unlocks a whole matching set instead.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePartDataManager : IDataManager 
{
    private const string SAVE_ID = "vehicles";
	private static VehiclePartDataManager instance;
    private VehiclePartData[] vehicleParts;
    
    #region PROPERTIES

    #region ACCESSORS

    /// <summary>
	/// Accessor for Singleton Instance
	/// </summary>
	public static VehiclePartDataManager Instance
	{
		get { return instance; }
	}

    /// <summary>
    /// Accessor for the VehicleParts Member Variable
    /// </summary>
    public VehiclePartData[] VehicleParts
    {
        get { return vehicleParts; }
    }

    #endregion // ACCESSORS

    #endregion // PROPERTIES

    #region UNITY_METHODS

    void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		if (this.Equals(instance))
		{
			instance = null;
		}
	}

    #endregion // UNITY_METHODS
    
    #region FUNCTIONALITY

    public override void Init()
    {
        // Passing true includes parts on inactive children, so hidden parts are listed too.
        vehicleParts = GetComponentsInChildren<VehiclePartData>(true);
        vehicleParts = FFTools.SortComponentsByGameObjectName(vehicleParts);
        // Disabled parts are removed after ordering, so they are neither offered nor saved.
        RemoveContentLockedContent<VehiclePartData>(ref vehicleParts);

        // When nothing is stored, each part keeps its serialized unlock flag.
        SaveDataString saveData = SaveDataString.Load(SAVE_ID);
        if (saveData != null)
        {
            for (int i = 0; i < vehicleParts.Length; i++)
            {
                vehicleParts[i].Init(saveData);
            }
        }
    }

    public override void Save()
    {
        // Rebuilt each time from the current list. A duplicate part ID is logged by
        // SaveDataString.Add and only its first entry is kept.
        SaveDataString saveDataString = new SaveDataString(SAVE_ID);
        for (int i = 0; i < vehicleParts.Length; i++)
        {
            saveDataString.Add(vehicleParts[i].ID, vehicleParts[i].GetSaveString());
        }

        saveDataString.Save();
    }
    
    public VehiclePartData[] GetParts()
    {
        // Returns the field itself, so a caller that changes elements of this array changes the
        // manager's list.
        return vehicleParts;   
    }

    public VehiclePartData[] GetParts(VehiclePartCategoryData.VehiclePartCategory category)
    {
        // All is a mask with every chassis bit set, as the "any chassis" query.
        return GetParts(category, EChasisType.All);
    }

    /// <summary>
    /// Keeps, in list order, the parts whose category matches and whose chassis mask passes
    /// ContainsMask against the requested type.
    /// </summary>
    public VehiclePartData[] GetParts(VehiclePartCategoryData.VehiclePartCategory category, EChasisType chasisType)
    {
        List<VehiclePartData> matches = new List<VehiclePartData>(vehicleParts.Length);
        
        foreach (VehiclePartData part in vehicleParts)
        {
            if (part.Category == category && part.ChasisType.ContainsMask(chasisType))
            {
                matches.Add(part);
            }
        }

        return matches.ToArray();
    }

    public VehiclePartData[] GetLockedParts()
    {
        List<VehiclePartData> lockedParts = new List<VehiclePartData>(vehicleParts.Length);
        
        foreach (VehiclePartData part in vehicleParts)
        {
            if (!part.IsUnlocked)
            {
                lockedParts.Add(part);
            }
        }

        return lockedParts.ToArray();
    }

    /// <summary>
    /// Only Body parts count: returns true when an unlocked Body part's chassis mask passes
    /// ContainsMask for the given type.
    /// </summary>
    public bool HasUnlockedWidthType(EChasisType chasisType)
    {
        for (int i = 0; i < vehicleParts.Length; i++)
        {
            VehiclePartData part = vehicleParts[i];

            if (part.Category != VehiclePartCategoryData.VehiclePartCategory.Body) continue;

            if (part.ChasisType.ContainsMask(chasisType) && part.IsUnlocked)
            {
                return true;
            }
        }
        return false;
    }

    public VehiclePartData[] GetLockedParts(VehiclePartCategoryData.VehiclePartCategory category)
    {
        return GetLockedParts(category, EChasisType.All);
    }

    /// <summary>
    /// Same filter as GetParts with the same arguments, plus the part must still be locked.
    /// </summary>
    public VehiclePartData[] GetLockedParts(VehiclePartCategoryData.VehiclePartCategory category, EChasisType chasisType)
    {
        List<VehiclePartData> lockedParts = new List<VehiclePartData>(vehicleParts.Length);
        
        foreach (VehiclePartData part in vehicleParts)
        {
            if (part.Category == category && !part.IsUnlocked && part.ChasisType.ContainsMask(chasisType))
            {
                lockedParts.Add(part);
            }
        }
        
        return lockedParts.ToArray();
    }
    
    /// <summary>
    /// Example: if the chosen category is Wheels and its first locked wheel has a chassis type with
    /// no unlocked Body yet, that wheel is unlocked together with a Body and a Decoration found for
    /// the chassis, and the Body is returned. Otherwise only the wheel is unlocked and returned.
    /// </summary>
    public VehiclePartData UnlockNewPart()
    {
        VehiclePartCategoryData.VehiclePartCategory category = GetCategoryToUnlockFrom();
        VehiclePartData[] parts = GetParts(category);
        
        for (int i = 0; i < parts.Length; i++)
        {
            VehiclePartData part = parts[i];
            if (part.IsUnlocked)
            {
                continue;
            }

            if (!HasUnlockedWidthType(part.ChasisType))
            {
                part = UnlockFullVehicle(part);
            }
            else
            {
                part.Unlock();
            }

            return part;
        }
        
        // Reached when the chosen category has no locked parts. This includes the case where every
        // category is fully unlocked and None was chosen.
        Debug.LogError ("Cannot unlock part in category: " + category);
        return null;
    }

    /// <summary>
    /// Weights each category by its share of locked parts and returns the first one with the
    /// highest weight, skipping None. Example: Wheels with 2 of 4 locked (0.5), Body with 1 of 4
    /// (0.25) and Decoration with 3 of 6 (0.5) picks Wheels, because a later tie does not replace
    /// it.
    /// </summary>
    VehiclePartCategoryData.VehiclePartCategory GetCategoryToUnlockFrom()
    {
        // Enum.GetValues lists values in ascending order, so index 0 is None.
        VehiclePartCategoryData.VehiclePartCategory[] categories = System.Enum.GetValues(typeof(VehiclePartCategoryData.VehiclePartCategory)) as VehiclePartCategoryData.VehiclePartCategory[];
        float[] weights = new float[categories.Length];
        
        for (int i = 0; i < categories.Length; i++)
        {
            if (categories[i] == VehiclePartCategoryData.VehiclePartCategory.None)
            {
                weights[i] = 0.0f;
            }
            else
            {
                // A category with no parts gives 0/0, which is NaN for float; NaN never compares
                // greater, so that category is never chosen.
                weights[i] = (float) GetLockedParts(categories[i]).Length / GetParts(categories[i]).Length;
            }
        }
        
        // Starting at index 0, which is None with weight 0, means None is returned when no
        // category has a locked part.
        int currentHighest = 0;
        for (int i = 0; i < weights.Length; i++)
        {
            if( categories[i] != VehiclePartCategoryData.VehiclePartCategory.None && weights[i] > weights[currentHighest])
            {
                currentHighest = i;
            }
        }

        return categories[currentHighest];
    }

    /// <summary>
    /// Fills one slot per category, Wheels, Body and Decoration in that order. The given part fills
    /// its own category's slot and FindPart fills the others, then all three are unlocked. A slot
    /// part that is already unlocked only logs an error from its Unlock.
    /// </summary>
    VehiclePartData UnlockFullVehicle(VehiclePartData part) 
    {
        VehiclePartData[] fullVehicle = new VehiclePartData[3];
        
        for (int i = 0; i < 3; i++)
        {
            // i + 1 maps the indices 0, 1 and 2 to Wheels, Body and Decoration.
            VehiclePartCategoryData.VehiclePartCategory validCategory = (VehiclePartCategoryData.VehiclePartCategory)(i + 1);
            
            if (part.Category == validCategory)
            {
                fullVehicle[i] = part;
            }
            else
            {
                fullVehicle[i] = FindPart (part.ChasisType, validCategory);
            }
        }
        
        for (int i = 0; i < fullVehicle.Length; i++)
        {
            fullVehicle[i].Unlock();
        }
        
        // Index 1 is the Body slot.
        return fullVehicle[1];
    }
    
    /// <summary>
    /// Returns the first part in list order for the category, or null when nothing matches. Here
    /// the requested chassis type is the ContainsMask receiver, the reverse of the order used in
    /// GetParts.
    /// </summary>
    VehiclePartData FindPart(EChasisType chasisType, VehiclePartCategoryData.VehiclePartCategory category)
    {
        for (int i = 0; i < vehicleParts.Length; i++)
        {
            VehiclePartData part = vehicleParts[i];
            if (part.Category == category && chasisType.ContainsMask(part.ChasisType))
            {
                return part;
            }
        }
        return null;
    }

    #endregion // FUNCTIONALITY
}
