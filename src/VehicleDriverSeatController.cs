/*
 * Empty marker component with no fields or behaviour.
 */
using UnityEngine;

public class VehicleDriverSeatController : MonoBehaviour
{
}
