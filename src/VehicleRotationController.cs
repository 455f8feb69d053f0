/*
 * Singleton that turns the vehicle to preset orientations taken from an inspector table, either
 * tweened or instantly. It remembers the last requested type so that repeating a request does
 * nothing.
 */
using UnityEngine;

public class VehicleRotationController : MonoBehaviour
{
	public enum VehicleRotationType
	{
		None,
		Normal,
		TopTilted,
		Normal90
	}
	private static VehicleRotationController instance;

	public static VehicleRotationController Instance
	{
		get { return instance; }
	}

	[SerializeField]
	private float rotationTime;
	[SerializeField]
	private GoEaseType easeType;
	[SerializeField]
	private VehicleRotationData[] rotations;

	// Don't want to rotate twice
	private VehicleRotationController.VehicleRotationType lastRotationType = VehicleRotationController.VehicleRotationType.Normal;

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

	/// <summary>
	/// Returns true only when a rotation starts. None still becomes the last type, so the sequence
	/// Normal, None, Normal rotates only on the third call.
	/// </summary>
	public bool Rotate(VehicleRotationType type, bool animated)
	{
		if (type == VehicleRotationType.None || lastRotationType == type)
		{
			lastRotationType = type;
			return false;
		}

		if (animated)
			Go.to(transform, rotationTime, new GoTweenConfig().localEulerAngles(GetEulerRotation(type)).setEaseType(easeType));
		else
			transform.rotation = Quaternion.Euler(GetEulerRotation(type));

		lastRotationType = type;
		return true;
	}

	private Vector3 GetEulerRotation(VehicleRotationType type)
	{
		for (int i = 0; i < rotations.Length; i++)
		{
			if (rotations[i].Type == type)
			{
				return rotations[i].EulerRotation;
			}
		}

		// A type missing from the table logs an error and falls back to zero angles.
		Debug.LogError("No rotation defined for: " + type);
		return Vector3.zero;
	}

	/// <summary>
	/// Restores the starting assumption that the vehicle faces Normal, so a following Normal
	/// request is skipped.
	/// </summary>
	public void Reset()
	{
		lastRotationType = VehicleRotationType.Normal;
	}
}

/// <summary>
/// Inspector row that maps a rotation type to its Euler angles.
/// </summary>
[System.Serializable]
public class VehicleRotationData
{
	[SerializeField]
	private VehicleRotationController.VehicleRotationType type;
	[SerializeField]
	private Vector3 eulerRotation;

	public VehicleRotationController.VehicleRotationType Type { get { return type; } }
	public Vector3 EulerRotation { get { return eulerRotation; } }
}
