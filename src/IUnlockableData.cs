using UnityEngine;

/// <summary>
/// Shared ID, unlock flag and save format for unlockable content.
/// </summary>
public abstract class IUnlockableData : MonoBehaviour
{
    #region FIELDS

    [SerializeField]
    protected string id;
    [Header("Unlock")]
    [SerializeField]
    protected bool isUnlocked = false;
    [SerializeField]
    bool _isContentDisabled = false;
    [SerializeField]
    Vector3 _unlockOffsetPosition = Vector3.zero;

    #endregion // FIELDS

    #region FIELD_ACCESSORS

    /// <summary>
    /// Accessor for the ID Member Variable
    /// </summary>
    public string ID
    {
        get { return id; }
    }

    /// <summary>
    /// Accessor for the IsUnlocked Member Variable
    /// </summary>
    public bool IsUnlocked
    {
        get { return isUnlocked; }
    }

    /// <summary>
    /// Accessor for the IsContentDisabled Member Variable
    /// </summary>
    public bool IsContentDisabled
    {
        get { return _isContentDisabled; }
    }

    /// <summary>
    /// Accessor for the UnlockOffsetPosition Member Variable
    /// </summary>
    public Vector3 UnlockOffsetPosition
    {
        get { return _unlockOffsetPosition; }
    }

    #endregion // FIELD_ACCESSORS
	
	public abstract void Unlock();

    /// <summary>
    /// Saved data can only turn an entry on. An entry unlocked in the inspector stays unlocked.
    /// </summary>
    public void Init(SaveDataString saveDataString)
    {
        if (isUnlocked)
        {
            return;
        }

        isUnlocked = saveDataString.GetBool(ID, 0, isUnlocked);
    }
    
    public string[] GetSaveString()
    {
        string[] saveString = new string[1];

        // A locked entry is written as an empty string, which reads back as false.
        saveString[0] = isUnlocked ? "true" : string.Empty;
        return saveString;
    }
}
