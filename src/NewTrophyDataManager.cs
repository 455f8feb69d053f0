/*
 * Holds the trophy list and its persistence. Init gathers NewTrophyData children, orders them,
 * drops disabled ones and applies saved unlock flags. Save writes one entry per trophy under the
 * key "trophies". UnlockTrophy hands out the first locked trophy in that order. This manager's
 * Awake must have run before any trophy's Unlock, which saves through Instance.
 */
using UnityEngine;
using System.Collections;

public class NewTrophyDataManager : IDataManager 
{
	const string SAVE_ID = "trophies";
    static NewTrophyDataManager instance;

    NewTrophyData[] trophies;

    #region FIELDS_ACCESSORS

    public static NewTrophyDataManager Instance
    {
        get { return instance; }
    }

    public NewTrophyData[] Trophies
    {
        get { return trophies; }
    }

    #endregion // FIELDS_ACCESSORS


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
    
    public override void Init()
    {
        trophies = GetComponentsInChildren<NewTrophyData>(true);
        // The order produced here is the order UnlockTrophy walks and the order entries are
        // written in Save.
        trophies = FFTools.SortComponentsByGameObjectName<NewTrophyData>(trophies);
        RemoveContentLockedContent<NewTrophyData>(ref trophies);
        
		// Load returns null when nothing is stored, leaving every trophy with its serialized
		// unlock flag. A trophy already unlocked in the inspector stays unlocked whatever the save
		// says.
		SaveDataString saveData = SaveDataString.Load(SAVE_ID);
        if (saveData != null)
        {
            for (int i = 0; i < trophies.Length; i++)
            {
                trophies[i].Init(saveData);
            }
        }
    }

    public override void Save()
    {
        // Built fresh each time, so the stored string holds exactly the current trophies. A
        // duplicate ID is logged by Add and only its first entry is kept.
        SaveDataString saveDataString = new SaveDataString(SAVE_ID);
        for (int i = 0; i < trophies.Length; i++)
        {
            saveDataString.Add(trophies[i].ID, trophies[i].GetSaveString());
        }
        
        saveDataString.Save();
    }
    
    /// <summary>
    /// Unlocks the first locked trophy in list order; when none is locked, it returns a random,
    /// already-unlocked one instead. Example: with trophies unlocked, locked, locked, the second
    /// one is unlocked and returned.
    /// </summary>
    public NewTrophyData UnlockTrophy()
    {
        NewTrophyData trophy = null;
        
        foreach (NewTrophyData t in trophies)
        {
            if (!t.IsUnlocked)
            {
                trophy = t;
                trophy.Unlock();
                break;
            }
        }
        
        if (trophy == null)
        {
            // The int overload of Random.Range excludes its maximum, so any index from 0 to Length
            // minus 1 can be picked.
            trophy = trophies[Random.Range(0, trophies.Length)];
        }
        
        // Runs whether or not anything was newly unlocked.
        Save();
        
        return trophy;
    }

    /// <summary>
    /// Linear search by ID. An unknown ID logs an error and returns false, the same result as a
    /// locked trophy.
    /// </summary>
    public bool IsTrophyUnlocked(string trophyID)
    {
        foreach (NewTrophyData trophy in trophies)
        {
            if (trophy.ID == trophyID)
                return trophy.IsUnlocked;
        }

        Debug.LogError("No trophy named: " + trophyID);
        return false;
    }

    /// <summary>
    /// Returns a new array of the trophies still locked, in list order.
    /// </summary>
    public NewTrophyData[] GetLockedParts()
    {
        System.Collections.ArrayList lockedParts = new System.Collections.ArrayList();

        for (int i = 0; i < trophies.Length; i++)
        {
            if (!trophies[i].IsUnlocked)
            {
                lockedParts.Add(trophies[i]);
            }
        }

        return (NewTrophyData[])lockedParts.ToArray(typeof(NewTrophyData));
    }
}
