/*
 * A serialized set of vehicle tuning values with defaults, exposed as read-only properties and
 * looked up by Id through SpeedModifierManager.
 */
using UnityEngine;

public class VehicleModifier : MonoBehaviour {
    /// <summary>
    /// The key under which SpeedModifierManager stores this component. It must be unique among the
    /// active VehicleModifier components under that manager, or its Dictionary.Add throws.
    /// </summary>
    [SerializeField]
    private string _id = string.Empty;
    [SerializeField]
    private float motorTorque = 40f;
    [SerializeField]
    private float breakTorque = 40f;
    [SerializeField]
    private float wheelRotationSpeed = 300f;
    [SerializeField]
    private float mass = 1f;
    [SerializeField]
    private float pitch = .9f;
    [SerializeField]
    private float maximumJumpHeight = 3.5f;

    public string Id
    {
        get { return _id; }
    }

    public float MotorTorque
    {
        get { return motorTorque; }
    }

    public float BreakTorque
    {
        get { return breakTorque; }
    }

    public float WheelRotationSpeed
    {
        get { return wheelRotationSpeed; }
    }

    public float Mass
    {
        get { return mass; }
    }

    public float Pitch
    {
        get { return pitch; }
    }

    public float MaximumJumpHeight
    {
        get { return maximumJumpHeight; }
    }
}
