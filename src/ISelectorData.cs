/*
 * Adds serialized icon settings, a name and a scale defaulting to 0.5, on top of the unlock state
 * inherited from IUnlockableData.
 */
using UnityEngine;

public abstract class ISelectorData : IUnlockableData
{
	#region FIELDS

	[SerializeField]
	[Header("Icon")]
	protected string iconName;
	[SerializeField]
	protected float iconScale = 0.5f;

	#endregion // FIELDS

    #region PROPERTIES

    public string IconName
    {
        get { return iconName; }
    }

    public float IconScale
    {
        get { return iconScale; }
    }
    
    #endregion
}
