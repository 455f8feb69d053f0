using UnityEngine;

/// <summary>
/// Speed, acceleration and pitch settings for one part. Nothing takes effect until Enable is
/// called.
/// </summary>
public class VehicleSpeedModifier : MonoBehaviour
{
    #region FIELDS_MAXIMUM_SPEED

    [Header("Maximum Speed")]
    [SerializeField]
    bool _enableMaximumSpeedModifier = false;

    #endregion // FIELDS_MAXIMUM_SPEED
    #region MAXIMUM_SPEED

    /// <summary>
    /// Whether the Maximum Speed Modifier is currently enabled
    /// </summary>
    public bool MaximumSpeedModifierEnabled { get; private set; }

    #endregion // MAXIMUM_SPEED

    #region FIELDS_OFFSET_SPEED

    [SerializeField]
    string _id = string.Empty;
    [SerializeField]
    float _maximumSpeed = 15.0f;

    #endregion // FIELDS_OFFSET_SPEED
    #region OFFSET_SPEED

    /// <summary>
    /// The Id of the speedmodifier
    /// </summary>
    public string Id
    {
        get { return _id; }
    }

    /// <summary>
    /// Accessor for the Maximum Speed Member Variable
    /// </summary>
    public float MaximumSpeed
    {
        get { return _maximumSpeed; }
    }

    #endregion // OFFSET_SPEED

    #region FIELDS_ACCELERATION
    /// <summary>
    /// Acceleration Control of this part
    /// </summary>
    [Header("Acceleration")]
    [SerializeField]
    [Range(0.5f, 2.0f)]
    float _acceleration = 1.0f;
    #endregion
    #region ACCELERATION

    /// <summary>
    /// Accessor for the Acceleration Member Variable
    /// </summary>
    public float Acceleration { get; private set; }

    #endregion
    #region FIELDS_PITCH
    /// <summary>
    /// Pitch Control of this part
    /// </summary>
    [Header("Pitch")]
    [SerializeField]
    [Range(0.5f, 2.0f)]
    float _pitch = 1.0f;
    #endregion
    #region PITCH
    /// <summary>
    /// Stays 0 until Enable is called, because the auto-property does not read _pitch.
    /// </summary>
    public float Pitch { get; private set; }
    #endregion

    #region METHODS
    /// <summary>
    /// Enables or Disables the Changes to the Part's properties
    /// </summary>
    public void Enable(bool enable)
    {
        // Both the inspector flag and the caller must agree before the maximum speed modifier is
        // on.
        MaximumSpeedModifierEnabled = _enableMaximumSpeedModifier && enable;
        // When disabled, acceleration and pitch fall back to the neutral factor 1.0, so
        // multiplying by them changes nothing.
        Acceleration = enable ? _acceleration : 1.0f;
        Pitch = enable ? _pitch : 1.0f;
    }
    #endregion
}
