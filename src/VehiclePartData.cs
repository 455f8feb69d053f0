/*
 * One selectable vehicle part, carrying a chassis type mask, unlock state inherited from
 * IUnlockableData, and a Resources prefab path. InitPrefab loads and instantiates the prefab under
 * a given parent and keeps its VehiclePartController. RemovePrefab tears that down and unloads the
 * asset, so the two are called in pairs. The category is not stored on the part but read from the
 * parent GameObject.
 */
using UnityEngine;
using System.Collections.Generic;

public class VehiclePartData : ISelectorData, IResourceData
{
    /// <summary>
    /// VehiclePartDataManager compares this against requested chassis types with ContainsMask when
    /// filtering parts.
    /// </summary>
    [PAEnumMask]
    [Header("Chasis")]
    [SerializeField]
    EChasisType _chasisType = EChasisType.Four;

    // Level Override
    [Header("Level Override")]
    [SerializeField]
    bool _useLevelTypeOverride = false;

    /// <summary>
    /// A cache filled by Load and cleared by Unload.
    /// </summary>
    Object loadedObj;

    /// <summary>
    /// Set by InitPrefab and cleared by RemovePrefab; it is null while no instance exists.
    /// </summary>
    VehiclePartController partController;

    [PAFilePopup("Assets/Resources/Vehicles/", typeof(GameObject))]
    [SerializeField]
    string prefabPath = string.Empty;

    [SerializeField]
    EChasisType _levelTypeOverride = EChasisType.Four;

    #region FIELD_ACCESSORS

    /// <summary>
    /// Accessor for the Category Member Variable
    /// </summary>
    public VehiclePartCategoryData.VehiclePartCategory Category
    {
        // Looked up on every access, so the part must sit directly under a GameObject with
        // VehiclePartCategoryData; moving the part changes its category.
        get { return transform.parent.GetComponent<VehiclePartCategoryData>().Category; }
    }

    /// <summary>
    /// Accessor for the ChasisType Member Variable
    /// </summary>
    public EChasisType ChasisType
    {
        get { return _chasisType; }
    }

    /// <summary>
    /// Accessor for the UseLevelTypeOverride Member Variable
    /// </summary>
    public bool UseLevelTypeOverride
    {
        get { return _useLevelTypeOverride; }
    }

    /// <summary>
    /// Accessor for the LevelTypeOverride Member Variable
    /// </summary>
    public EChasisType LevelTypeOverride
    {
        get { return _levelTypeOverride; }
    }

    /// <summary>
    /// Accessor for the Vehicle Part Controller
    /// </summary>
    public VehiclePartController PartController
    {
        get { return partController; }
    }

    #endregion // FIELD_ACCESSORS
    
    /// <summary>
    /// Refuses a second unlock with a logged error; otherwise it sets the flag and saves every
    /// vehicle part through VehiclePartDataManager.Instance.
    /// </summary>
    public override void Unlock()
    {
        if (isUnlocked)
        {
            Debug.LogError("Cannot unlock " + ID + ". Already unlocked.");
            return;
        }
        
        isUnlocked = true;
        
        VehiclePartDataManager.Instance.Save();
    }


    public void InitPrefab(Transform parent)
    {
        GameObject prefab = (GameObject)Load();
        
        GameObject vehiclePartInstance = (GameObject)Instantiate(prefab);
        
        partController = vehiclePartInstance.GetComponent<VehiclePartController>();
        
        MaterialSubstituter.Instance.Substitute(vehiclePartInstance);

        // The parent is set first so the local rotation and position copied from the prefab apply
        // relative to the new parent.
        partController.transform.parent = parent;
        partController.transform.localRotation = prefab.transform.localRotation;
        partController.transform.localPosition = prefab.transform.localPosition;
        
        // Init runs after parenting and placement, so the controller starts from its final local
        // transform.
        partController.Init();

        Dictionary<string, string> flurryParams = new Dictionary<string, string>();
        // The category name is the key and the part ID the value; for a body part the key is
        // "Body".
        flurryParams.Add(Category.ToString(), ID);
        
        FlurryController.Instance.AddVehicleElement(flurryParams, true);
    }

    /// <summary>
    /// Requires a prior InitPrefab, because partController is used before it is cleared; the prefab
    /// cache is dropped afterward.
    /// </summary>
    public void RemovePrefab()
    {
        partController.RemovePart();
        partController = null;
        
        Unload();
    }


    /// <summary>
    /// Repeated calls return the same cached object until Unload.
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
        
        // The cast requires a GameObject asset. Clearing the cache afterward makes the next Load
        // read from Resources again.
        ResourcesUtility.Unload<MeshFilter>((GameObject)loadedObj);
        
        Resources.UnloadUnusedAssets();
        loadedObj = null;
    }
}
