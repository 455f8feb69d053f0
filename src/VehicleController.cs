/*
 * Keeps a static singleton for the vehicle being built and an ordered list of its attached part
 * data, which the build flow fills with InitPart and shortens with RemoveLastPart. Query methods
 * read that list to report part ids, controls and chassis type: the first part sets the chassis,
 * and the first part with a level override sets the level type. CombineMeshes passes mesh merging
 * to the combiner component and to the wheel controller found under VehicleHandlingController's
 * singleton. Init places the vehicle above the spline start and makes its body kinematic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class VehicleController : MonoBehaviour
{
	#region public variables
	
	/// <summary>
	/// Raised from OnAllSubPartsAttached.
	/// </summary>
	public event EventHandler OnPartAttached;
	public delegate void EventHandler();
	
	#endregion
	
	#region private variables
	
	private static VehicleController instance;
	[SerializeField]				 private Transform					rotaterTransform;
	[SerializeField] 				 private VehicleCombineMeshController	vehicleMeshCombiner;
	
	private List <VehiclePartData> partDataList = new List <VehiclePartData>();
	
	#endregion
	
	//~ ------------------------------------------------------------------------------------------

	#region public properties
	
	public static VehicleController Instance
	{
		get { return instance; }
	}
	
	#endregion
	
	//~ ------------------------------------------------------------------------------------------

	#region private monobehaviour methods
	
	private void Awake()
	{
		// Each Awake overwrites the reference, so the most recently awakened vehicle becomes
		// Instance.
		instance = this;
	}

	private void OnDestroy()
	{
		// The reference is cleared only if it still points here, so destroying an older vehicle
		// leaves a newer one's Instance intact.
		if (this.Equals(instance))
		{
			instance = null;
		}
	}
	
	#endregion
	
	//~ ------------------------------------------------------------------------------------------
	
	#region public methods

	public void Init(float buildHeight)
	{ 
		// Placed at parameter 0 of the track spline, raised by buildHeight. Kinematic so physics
		// does not move it while parts are attached.
		transform.position = TrackBuilderController.Instance.Spline.getPointOnPath(0) + Vector3.up * buildHeight;
		rigidbody.isKinematic = true;
	}
	
	public void InitPart(VehiclePartData vehiclePartData)
	{
		vehiclePartData.InitPrefab(rotaterTransform);
		partDataList.Add(vehiclePartData);
	}

	public void RemoveLastPart()
	{
		if (partDataList.Count > 0)
		{
			// Parts come off in reverse order of InitPart, like a stack.
			partDataList[partDataList.Count-1].RemovePrefab();
			partDataList.RemoveAt(partDataList.Count-1);
		}
		
		// Every helper arrow in the scene is destroyed, even when the part list was already empty.
		BuildHelperArrowController[] arrows = FindObjectsOfType(typeof(BuildHelperArrowController)) as BuildHelperArrowController[];
		for (int i = 0; i < arrows.Length; i++)
		{
			Destroy(arrows[i].gameObject);	
		}
	}
	
	public void RemoveVehicle()
	{
		BuildHelperArrowController[] arrows = FindObjectsOfType(typeof(BuildHelperArrowController)) as BuildHelperArrowController[];
		for (int i = 0; i < arrows.Length; i++)
		{
			Destroy(arrows[i].gameObject);	
		}
		
		for (int i = 0; i < partDataList.Count; i++)
		{
			VehiclePartData vehiclePartData = partDataList[i];
			// Parts that have no PartController are skipped rather than unloaded.
			if (vehiclePartData.PartController != null)
			{
				vehiclePartData.Unload();
			}
		}
	
		// Cleared here because Destroy only takes effect at the end of the frame, so Instance
		// reads null at once.
		instance = null;
		Destroy(gameObject);
	}

	public void OnAllSubPartsAttached()
	{
		OnPartAttached();
	}

	public void CombineMeshes()
	{
		vehicleMeshCombiner.CombineMesh();

		// Requires VehicleHandlingController.Instance to be set.
		VehicleWheelController wheelController = VehicleHandlingController.Instance.GetComponentInChildren<VehicleWheelController>();
		if (wheelController!=null) wheelController.CombineMeshes();
	}
	
	public string [] GetPartIDs()
	{
		string [] ids = new string[partDataList.Count];
		for (int i = 0; i < partDataList.Count; i++) 
		{
			ids[i] = partDataList[i].ID;
		}
		return ids;
	}
	
	/// <summary>
	/// Returns the first matching part in attach order, or an empty string when no part has the
	/// category.
	/// </summary>
	public string GetPartId(VehiclePartCategoryData.VehiclePartCategory category)
	{
		for (int i = 0; i < partDataList.Count; i++)
		{
			if (partDataList[i].Category == category)
			{
				return partDataList[i].ID;
			}
		}
		return string.Empty;
	}
	
	private VehiclePartController GetPartController(VehiclePartCategoryData.VehiclePartCategory category)
	{
		for (int i = 0; i < partDataList.Count; i++)
		{
			if (partDataList[i].Category == category)
			{
				return partDataList[i].PartController;
			}
		}
		return null;
	}
	
	public bool HasControl(ControlButtonType control)
	{
		for (int p = 0; p < partDataList.Count; p++)
		{
			VehiclePartData vehiclePart = partDataList[p];
			VehiclePartController partController = vehiclePart.PartController;
			// Each listed part's PartController is dereferenced here, so every part must have one.
			for (int c = 0; c < partController.Controls.Length; c++)
			{
				if (partController.Controls[c].Type == control) return true;
			}
		}
		return false;
	}
	
	public EChasisType GetChasisType()
	{
		// An empty vehicle defaults to a four chassis.
		if (partDataList.Count == 0) return EChasisType.Four;
		
		return partDataList[0].ChasisType;
	}

	public EChasisType GetLevelType()
	{
		EChasisType levelType = EChasisType.All;
		
		bool levelTypeFound = false;
		for (int i = 0; i < partDataList.Count; i++)
		{
			VehiclePartData vehiclePart = partDataList[i];
			// Starts from the first part's chassis type. Example: parts [Two, Four] where only the
			// second overrides to Three gives Three. A second override is logged and ignored.
			if (levelType == EChasisType.All)
			{
				levelType = vehiclePart.ChasisType;
			}
			if (vehiclePart.UseLevelTypeOverride)
			{
				if (levelTypeFound)
				{
					Debug.Log("Found multiple level type overrides. Skipping this one <"+vehiclePart.LevelTypeOverride+">.");
				}
				else
				{
					levelType = vehiclePart.LevelTypeOverride;
					levelTypeFound = true;
				}
			}
		}
		
		// A result still at All, as with no parts, maps to Four.
		return levelType == EChasisType.All ? EChasisType.Four : levelType;
	}
	
	#endregion
}
