/*
 * A marker PropertyAttribute with no data, applied to VehiclePartData's chassis type field.
 */
using UnityEngine;

public class PAEnumMask : PropertyAttribute
{
    public PAEnumMask()
    {

    }
}
