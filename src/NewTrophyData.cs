/*
 * A trophy entry that unlocks itself through NewTrophyDataManager and lazily loads its prefab from
 * Resources, caching it until Unload.
 */
using UnityEngine;

public class NewTrophyData : ISelectorData, IResourceData
{
    Object loadedObj;

    [PAFilePopup("Assets/Resources/Trophies/", typeof(GameObject))]
    [SerializeField]
    string prefabPath = string.Empty;
    
    /// <summary>
    /// Refuses a second unlock with a logged error; otherwise it sets the flag and saves the whole
    /// trophy set at once.
    /// </summary>
    public override void Unlock()
    {
        if (isUnlocked)
        {
            Debug.LogError("Cannot unlock " + ID + ". Already unlocked.");
            return;
        }
        
        isUnlocked = true;
        
        NewTrophyDataManager.Instance.Save();
    }


    /// <summary>
    /// Returns the cached object when one is present, so repeated calls load only once. If
    /// Resources.Load finds nothing, the null result is returned and the next call tries again.
    /// </summary>
    public Object Load()
    {
        if (loadedObj != null)
        {
            return loadedObj;
        }
        
        loadedObj = Resources.Load(prefabPath);
        
        return loadedObj;
    }
    
    public void Unload()
    {
        if (loadedObj == null)
        {
            return;
        }
        
        // The cast requires the loaded asset to be a GameObject; the cache is cleared afterward so
        // the next Load reads from Resources again.
        ResourcesUtility.Unload<MeshFilter>((GameObject)loadedObj);
        
        Resources.UnloadUnusedAssets();
        loadedObj = null;
    }
}
