/*
 * Drives the assembly of one vehicle part. Init removes sub-parts excluded by the vehicle's
 * current parts, then a coroutine groups the rest into layers by AssemblyLayerId and plays the
 * layers in order. For each layer it rotates the vehicle and animates the sub-parts in, then shows
 * helper arrows. Each frame after that, fingers drag sub-parts along their rails while untouched
 * ones slide back, until every sub-part is attached. After the last layer it notifies
 * VehicleController, and RemovePart stops tweens and coroutines before destroying the object.
 */
using UnityEngine;
using System.Collections;

public class VehiclePartController : MonoBehaviour
{
	[SerializeField]
	private VehiclePartControlData[] controls;

	public VehiclePartControlData[] Controls { get { return controls; } }

	[SerializeField]
	private VehicleRotationController.VehicleRotationType[] assemblyRotations = new VehicleRotationController.VehicleRotationType[1];
	private VehiclePartController.VehiclePartAssembly[] assembly = new VehiclePartController.VehiclePartAssembly[0];

	/// <summary>
	/// Indexed by touch fingerId, so a finger with id 10 or higher is never matched.
	/// </summary>
	private VehicleSubPartController[] touchedParts = new VehicleSubPartController[10]; // Multitouch

	private VehicleWheelController wheelController;
	private int vehicleSubPartLayer;
	
	public void Init()
	{
		VehicleSubPartController[] subParts = GetComponentsInChildren<VehicleSubPartController>(true);
		for (int i = 0; i < subParts.Length; i++)
		{
			if (subParts[i].IsIllegal())
			{
				// DestroyImmediate makes the removed sub-parts disappear at once, because CoInit
				// runs up to its first yield inside StartCoroutine and looks the children up
				// again.
				DestroyImmediate(subParts[i].gameObject);
			}
		}

		StartCoroutine(CoInit());
	}


	public void RemovePart()
	{
		for (int j = 0; j < assembly.Length; j++)
		{
			if (assembly[j] == null)
				continue;
			VehicleSubPartController[] subParts = assembly[j].Parts;
			for (int i = 0; i < subParts.Length; i++)
			{
				// Tweens are killed first so none keep driving transforms of the object being
				// destroyed.
				Go.killAllTweensWithTarget(subParts[i].transform);
			}
		}

		StopAllCoroutines();

		Destroy(gameObject);
	}

	private IEnumerator CoInit()
	{
		assembly = GetAssemblyArray();

		for (int i = 0; i < assembly.Length; i++)
		{
			if (assembly[i] == null)
				continue;
			VehicleSubPartController[] subParts = assembly[i].Parts;
			foreach (VehicleSubPartController subPartController in subParts)
			{
				subPartController.gameObject.SetActive(true);
				subPartController.Init();
			}

			// Looked up and initialized inside the layer loop, so the wheel Init runs again for
			// each non-null layer.
			wheelController = GetComponent<VehicleWheelController>();
			if (wheelController != null)
			{
				wheelController.Init();
			}

			// A layer with no sub-parts, such as the single empty layer used when the part has
			// none, instead drops the whole part in from 10 units above.
			if (subParts.Length == 0)
			{
				Vector3 position = transform.localPosition;
				transform.localPosition += Vector3.up * 10.0f;
				Go.to(transform, 0.8f, new GoTweenConfig().localPosition(position).setEaseType(GoEaseType.BackOut));
			}

			// Waits only when a rotation actually started, to let its tween play.
			if (VehicleRotationController.Instance.Rotate(assembly[i].AssemblyRotation, true))
			{
				yield return new WaitForSeconds(1.0f);
			}

			// Sub-parts are activated 0.03 s apart for a staggered entrance.
			foreach (VehicleSubPartController subPartController in subParts)
			{
				subPartController.Activate();
				yield return new WaitForSeconds(0.03f);
			}

			// 0.6 s matches the Activate tween, whose completion sets the rail end points and
			// enables the collider, so ShowArrows reads valid endPoint and collider bounds.
			yield return new WaitForSeconds(0.6f);
			yield return new WaitForFixedUpdate();

			foreach (VehicleSubPartController subPartController in subParts)
			{
				subPartController.ShowArrows();
			}

			bool allPartsAssembled = (subParts.Length == 0);
			// A fresh array for each layer, so no finger keeps holding a sub-part from the
			// previous layer.
			touchedParts = new VehicleSubPartController[touchedParts.Length];
			while (!allPartsAssembled)
			{
				UpdateVehiclePartPositions(subParts);

				allPartsAssembled = true;
				for (int j = 0; j < subParts.Length; j++)
				{
					if (!subParts[j].IsAttached)
					{
						allPartsAssembled = false;
					}
				}

				yield return null;
			}
		}

		VehicleController.Instance.OnAllSubPartsAttached();
	}

	/// <summary>
	/// For each finger slot, a new touch picks the sub-part under it, a lifted finger releases its
	/// part, and a held part follows the finger. Sub-parts that are neither attached nor held move
	/// back toward their start by Time.deltaTime each frame.
	/// </summary>
	private void UpdateVehiclePartPositions(VehicleSubPartController[] subParts)
	{
		Touch[] touches = Input.touches;
		for (int i = 0; i < touchedParts.Length; i++)
		{
			Touch? selectedTouch = null;
			for (int j = 0; j < touches.Length; j++)
			{
				if (touches[j].fingerId == i)
				{
					selectedTouch = touches[j];
				}
			}

			// Look for new parts
			if (selectedTouch != null)
			{
				if (touchedParts[i] == null)
				{
					// A part is picked only when the finger holds none, so a drag keeps its part
					// even if the finger passes over another.
					touchedParts[i] = FindSubPartFromScreenPos(selectedTouch.Value.position);
				}
			}

			// Remove null parts
			if (selectedTouch == null)
			{
				if (touchedParts[i] != null)
				{
					touchedParts[i] = null;
				}
			}

			// Move selected part
			if (selectedTouch != null)
			{
				if (touchedParts[i] != null)
				{
					if (!touchedParts[i].IsAttached)
					{
						MovePart(touchedParts[i], selectedTouch.Value.position);
					}
				}
			}
		}

		for (int i = 0; i < subParts.Length; i++)
		{
			VehicleSubPartController subPart = subParts[i];
			if (subPart.IsAttached || System.Array.IndexOf(touchedParts, subPart) != -1)
				continue;

			subPart.UpdatePosition(Time.deltaTime, false);
		}
	}

	private VehicleSubPartController FindSubPartFromScreenPos(Vector3 screenPos)
	{
		Ray ray = CameraController.Instance.camera.ScreenPointToRay(screenPos);
		RaycastHit hit;
		// The ray is limited to 100 units and to the "Vehicle Part" mask built in Awake.
		if (Physics.Raycast(ray, out hit, 100.0f, vehicleSubPartLayer))
		{
			VehicleSubPartController subPartController = hit.collider.GetComponent<VehicleSubPartController>();
			if (subPartController != null && !subPartController.IsAttached)
			{
				return subPartController;
			}
		}

		return null;
	}

	private void MovePart(VehicleSubPartController subPartController, Vector3 inputPosition)
	{
		// Projects the touch onto a plane 20 units in front of the camera before converting it to
		// world space.
		inputPosition.z = 20.0f;
		Vector3 worldPos = CameraController.Instance.camera.ScreenToWorldPoint(inputPosition);
		subPartController.UpdatePosition(worldPos);
	}

	/// <summary>
	/// Groups sub-parts by AssemblyLayerId into one entry per layer. Example: ids {0,0,2} give
	/// three entries, with entry 1 left null and skipped by the loops over the layers.
	/// </summary>
	private VehiclePartController.VehiclePartAssembly[] GetAssemblyArray()
	{
		VehicleSubPartController[] subParts = GetComponentsInChildren<VehicleSubPartController>(true);
		// With no sub-parts, returns one empty layer using the first rotation, so CoInit still
		// rotates the vehicle and plays its drop-in.
		if (subParts.Length == 0)
		{
			return new VehiclePartController.VehiclePartAssembly[]
			{
				new VehiclePartController.VehiclePartAssembly(assemblyRotations[0], new VehicleSubPartController[0])
			};
		}

		// Sort by id
		System.Array.Sort(subParts, new System.Comparison<VehicleSubPartController>((x, y) => { return x.AssemblyLayerId.CompareTo(y.AssemblyLayerId); } ));

		// The parts are sorted ascending, so the last id plus one is enough slots for every layer.
		VehiclePartController.VehiclePartAssembly[] assembly = new VehiclePartController.VehiclePartAssembly[subParts[subParts.Length - 1].AssemblyLayerId + 1];
		for (int i = 0; i < subParts.Length; i++)
		{
			VehicleSubPartController currentPart = subParts[i];

			int j = i;
			for (; j < subParts.Length; j++)
			{
				if (subParts[j].AssemblyLayerId == currentPart.AssemblyLayerId)
				{
					// Count same ids
				}
				else
				{
					break;
				}
			}

			VehicleSubPartController[] currentParts = new VehicleSubPartController[j - i];
			System.Array.Copy(subParts, i, currentParts, 0, (j - i));
			assembly[currentPart.AssemblyLayerId] = new VehiclePartAssembly(assemblyRotations[currentPart.AssemblyLayerId], currentParts);

			// Skips past the run just copied; the loop's i++ then lands on the first part with the
			// next id.
			i = j - 1;
		}

		for (int i = 0; i < assembly.Length; i++)
		{
			if (assembly[i] == null)
				continue;
			for (int j = 0; j < assembly[i].Parts.Length; j++)
			{
				// Every sub-part starts inactive, and CoInit reactivates a layer's parts when that
				// layer begins.
				assembly[i].Parts[j].gameObject.SetActive(false);
			}
		}

		return assembly;
	}

	void Awake()
	{
		// NameToLayer returns a layer index, and the shift turns it into the bit mask that
		// Physics.Raycast expects.
		vehicleSubPartLayer = 1 << LayerMask.NameToLayer("Vehicle Part");
	}

	/// <summary>
	/// Holds one layer's rotation and its sub-parts.
	/// </summary>
	class VehiclePartAssembly
	{
		[SerializeField]
		private VehicleRotationController.VehicleRotationType _assemblyRotation;
		[SerializeField]
		private VehicleSubPartController[] _parts = new VehicleSubPartController[0];

		public VehiclePartAssembly(VehicleRotationController.VehicleRotationType rotation, VehicleSubPartController[] parts)
		{
			_assemblyRotation = rotation;
			_parts = parts;
		}

		public VehicleRotationController.VehicleRotationType AssemblyRotation { get { return _assemblyRotation; } }
		public VehicleSubPartController[] Parts { get { return _parts; } }
	}
}
