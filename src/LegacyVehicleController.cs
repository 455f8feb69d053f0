/*
 * Assembles a vehicle from part prefabs, which are instantiated as children of this object and
 * kept in an ordered list, and reports each added part to FlurryController. PartsAttached builds
 * VehicleSettings from all collected parts and raises OnPartAttached. VehicleDriverController then
 * reads those settings and finds parts by type through GetVehicleElement. PutBack deactivates the
 * driver, destroys every part and moves this object back under the build camera at its original
 * local position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LegacyVehicleController : MonoBehaviour
{
	/// <summary>
	/// Holds the most recently awoken instance, which OnDestroy clears only if it still points to
	/// this one.
	/// </summary>
	private static LegacyVehicleController instance;
	
	public static LegacyVehicleController Instance
	{
		get
		{
			return instance;
		}
	}
	
	private VehicleSettings vehicleSettings;
	
	/// <summary>
	/// Captured in Awake and restored by PutBack after the object has been reparented.
	/// </summary>
	private Vector3 vehicleStartLocation;

	/// <summary>
	/// Order matters: RemoveLastVehicleElement takes from the end, and GetVehicleElement returns
	/// the first match of a type.
	/// </summary>
	private ArrayList vehicleElementControllers = new ArrayList();
	
	public VehicleSettings settings 
    {
		get 
        {
			return vehicleSettings;
		}
	}
	
	private void Awake()
	{
		instance = this;
		vehicleStartLocation = transform.localPosition;
	}
	
	private void OnDestroy()
	{
		if(this.Equals(instance))
		{
			instance = null;
		}
	}
	
	public void AddVehiclePart(GameObject vehicleElementPrefab)
	{
		GameObject vehiclePartToAdd = Instantiate(vehicleElementPrefab) as GameObject;
		vehiclePartToAdd.transform.parent = this.transform;
		vehiclePartToAdd.transform.localPosition = Vector3.zero;
		VehicleElementController vehicleElementController = vehiclePartToAdd.GetComponent<VehicleElementController>();
		vehicleElementController.InitAttach(this);
		vehicleElementControllers.Add(vehicleElementController);
		
		string type = string.Empty;
		switch(vehicleElementController.vehicleElementType)
		{
		case VehicleElementType.Bottom:
			type = LEGOFlurryEventNames.CAR_BODY;
			break;
		case VehicleElementType.Wheels:
			type = LEGOFlurryEventNames.CAR_WHEELS;
			break;
		case VehicleElementType.Front:
			type = LEGOFlurryEventNames.CAR_FRONT;
			break;
		case VehicleElementType.Back:
			type = LEGOFlurryEventNames.CAR_BACK;
			break;
		default:
			break;
		}
		
		Dictionary<string, string> flurryParams = new Dictionary<string, string>(){{type, vehicleElementController.vehicleElementID}};
		FlurryController.Instance.AddVehicleElement(flurryParams,false);
	}
	
	public void PartsAttached()
	{
		// Passing the element type yields a typed array, and an empty list gives an empty array.
		VehicleElementController[] allControllers = vehicleElementControllers.ToArray(typeof(VehicleElementController)) as VehicleElementController[];
		vehicleSettings = new VehicleSettings(allControllers);
		// The event is raised without a null check, so something must be subscribed before this
		// runs.
		OnPartAttached();
	}
	
	public delegate void EventHandler ();
	public event EventHandler OnPartAttached;
	
	public void RemoveLastVehicleElement()
	{
		// Does nothing on an empty list. Settings keep describing the removed part until
		// PartsAttached runs again.
		if(vehicleElementControllers.Count>0)
		{
			VehicleElementController vehicleElementController = vehicleElementControllers[vehicleElementControllers.Count-1] as VehicleElementController;
			vehicleElementControllers.RemoveAt(vehicleElementControllers.Count-1);
			Destroy(vehicleElementController.gameObject);
		}
	}
	
	/// <summary>
	/// Returns the first added part of the given type, or null if none was added.
	/// </summary>
	public GameObject GetVehicleElement(VehicleElementType elementType)
	{
		foreach(VehicleElementController vehicleElementController in vehicleElementControllers)
		{
			if(vehicleElementController.vehicleElementType==elementType)
			{
				return vehicleElementController.gameObject;
			}
		}
		return null;
	}
	
	public void PutBack()
	{
        // Deactivating the driver first clears its input flags and stops its sounds before the
        // parts it looks up are destroyed.
        VehicleDriverController.Instance.Activate(false);
        foreach(VehicleElementController vehicleElementController in vehicleElementControllers)
		{
			Destroy(vehicleElementController.gameObject);
		}
		vehicleElementControllers.Clear();
		
		// A kinematic body takes no physics while the vehicle sits back in the build view.
		rigidbody.isKinematic = true;
		transform.localRotation = Quaternion.identity;
		transform.localScale = Vector3.one;
		transform.parent = VehicleBuildCameraController.Instance.transform;
		transform.localPosition = vehicleStartLocation;
	}
}
