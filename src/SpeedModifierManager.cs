/*
 * Indexes the VehicleModifier and VehicleSpeedModifier components under this GameObject by their
 * Id, so other code can fetch them through the Instance singleton. Both tables are built once in
 * Awake, so components added later are not seen.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpeedModifierManager : MonoBehaviour
{
    private Dictionary<string, VehicleModifier> modifiers = new Dictionary<string, VehicleModifier>();
    private Dictionary<string, VehicleSpeedModifier> speedModifiers = new Dictionary<string, VehicleSpeedModifier>();

    public static SpeedModifierManager Instance { get; private set; }

    void Awake()
    {
        Instance = this;

        // Without the includeInactive argument, components on inactive children are skipped. Two
        // components with the same Id make Dictionary.Add throw, ending Awake before the rest are
        // added.
        VehicleModifier[] vehicleModifiers = this.GetComponentsInChildren<VehicleModifier>();
        for (int i = 0; i < vehicleModifiers.Length; i++)
        {
            modifiers.Add(vehicleModifiers[i].Id, vehicleModifiers[i]);
        }

        VehicleSpeedModifier[] vehicleSpeedModifiers = this.GetComponentsInChildren<VehicleSpeedModifier>();
        for (int i = 0; i < vehicleSpeedModifiers.Length; i++)
        {
            speedModifiers.Add(vehicleSpeedModifiers[i].Id, vehicleSpeedModifiers[i]);
        }
    }

    void OnDestroy()
    {
        // Clears Instance only while it still refers to this object.
        if (this.Equals(Instance))
        {
            Instance = null;
        }
    }

    /// <summary>
    /// Unknown IDs return null, and a null id makes the dictionary lookup throw; GetSpeedModifier
    /// below behaves the same way.
    /// </summary>
    public VehicleModifier GetModifier(string id)
    {
        VehicleModifier returnValue = null;
        if (modifiers.TryGetValue(id, out returnValue))
        {
            return returnValue;
        }

        return null;
    }

    public VehicleSpeedModifier GetSpeedModifier(string id)
    {
        VehicleSpeedModifier returnValue = null;
        if (speedModifiers.TryGetValue(id, out returnValue))
        {
            return returnValue;
        }

        return null;
    }
}
