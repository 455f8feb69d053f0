/*
 * Builds and queries wheel physics for a vehicle. Init reads the chassis type, picks a wheel
 * radius, and creates one WheelCollider per front and back wheel transform. Callers then spin the
 * visual wheels, test grounding, toggle the wheel sound or merge the wheel meshes. The collider
 * arrays exist only after Init, so AreWheelsGrounded depends on it.
 */
using UnityEngine;

public class VehicleWheelController : MonoBehaviour
{
	[SerializeField]
	private bool automaticDrive;
	public bool AutomaticDrive { get { return automaticDrive; } }

	[SerializeField]
	private Transform centerMass;
	public Transform CenterMass { get { return centerMass; } }
	[SerializeField]
	private Transform[] frontWheelTransform;
	[SerializeField]
	private Transform[] backWheelTransforms;

	[SerializeField]
	private SoundEffectID sound;
	
	public WheelCollider[] BackWheelColliders { get { return backWheelColliders; } }
	private WheelCollider[] backWheelColliders;
	
	public WheelCollider[] FrontWheelColliders { get { return frontWheelColliders; } }
	private WheelCollider[] frontWheelColliders;

	public void Init()
	{
		EChasisType chasisType = VehicleController.Instance.GetChasisType();
		CreateWheelColliders(chasisType);
	}

	/// <summary>
	/// Spins each visual wheel by angle degrees about its own local left axis; the colliders are
	/// not touched.
	/// </summary>
	public void RotateWheels(float angle)
	{
		for (int i = 0; i < frontWheelTransform.Length; i++)
		{
			frontWheelTransform[i].Rotate(Vector3.left * angle);
		}

		for (int i = 0; i < backWheelTransforms.Length; i++)
		{
			backWheelTransforms[i].Rotate(Vector3.left * angle);
		}
	}

	/// <summary>
	/// True if at least one wheel on either axle touches the ground.
	/// </summary>
	public bool AreWheelsGrounded()
	{
		for (int i = 0; i < frontWheelColliders.Length; i++)
		{
			if (frontWheelColliders[i].isGrounded)
				return true;
		}

		for (int i = 0; i < backWheelColliders.Length; i++)
		{
			if (backWheelColliders[i].isGrounded)
				return true;
		}

		return false;
	}

	public void ToggleSound(bool toggleBool)
	{
		if (toggleBool)
		{
			SoundEffectManager.Instance.PlaySoundEffect(sound);
		}
		else
		{
			SoundEffectManager.Instance.StopSoundEffect(sound);
		}
	}

	private void CreateWheelColliders(EChasisType chasisType)
	{
		// One radius is used for every wheel.
		float wheelRadius = GetWheelRadius(chasisType);

		frontWheelColliders = new WheelCollider[frontWheelTransform.Length];
		for (int i = 0; i < frontWheelTransform.Length; i++)
		{
			frontWheelColliders[i] = CreateWheelCollider(frontWheelTransform[i], wheelRadius);
		}

		backWheelColliders = new WheelCollider[backWheelTransforms.Length];
		for (int i = 0; i < backWheelTransforms.Length; i++)
		{
			backWheelColliders[i] = CreateWheelCollider(backWheelTransforms[i], wheelRadius);
		}
	}

	private WheelCollider CreateWheelCollider(Transform wheelTransform, float wheelRadius)
	{
		// The collider object is a child of this vehicle placed at the wheel's position rather
		// than a child of the wheel, so spinning the visual wheel does not turn it.
		GameObject go = new GameObject();
		go.transform.parent = transform;
		go.transform.position = wheelTransform.position;
		go.name = wheelTransform.name + "_collider";
		go.transform.localRotation = wheelTransform.localRotation * Quaternion.Euler(270.0f, 180.0f, 0.0f);
		WheelCollider wheelCollider = go.AddComponent<WheelCollider>();

		WheelFrictionCurve wheelCurve = wheelCollider.forwardFriction;
		// Halves forward stiffness from the default of 1, which softens longitudinal grip.
		wheelCurve.stiffness = 0.5f;
		wheelCollider.forwardFriction = wheelCurve;

		wheelCollider.radius = wheelRadius;
		return wheelCollider;
	}

	private float GetWheelRadius(EChasisType chasisType)
	{
		// A Six chassis gets 1.5, and Four or any other type gets 1.0.
		switch (chasisType)
		{
			case EChasisType.Four:
				return 1.0f;
			case EChasisType.Six:
				return 1.5f;
			default:
				return 1.0f;
		}
	}

	public void CombineMeshes()
	{
		// Combining needs at least two wheels, and the first wheel's object hosts the MeshCombine
		// for the whole set.
		if (frontWheelTransform.Length > 1)
		{
			frontWheelTransform[0].gameObject.AddComponent<MeshCombine>().Set(true, frontWheelTransform);
		}

		if (backWheelTransforms.Length > 1)
		{
			backWheelTransforms[0].gameObject.AddComponent<MeshCombine>().Set(true, backWheelTransforms);
		}
	}
}
