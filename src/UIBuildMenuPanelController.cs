/*
 * Drives a step-by-step vehicle build. The panel instantiates a vehicle under the build camera,
 * then fills an item picker with the parts for one category at a time, in the order Bottom, Wheel,
 * Front, Back. Picking an item attaches that part and advances currentOrderID. The vehicle's
 * part-attached event then either refills the picker with the next category or, after the last
 * one, switches to the game panel. The remove button steps back one category. Init subscribes to
 * both events and CleanUp unsubscribes, so the two must be called in pairs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIBuildMenuPanelController : UILegacyPanelController
{
	public LegacyVehicleController vehiclePrefab;
	public UIItemPickerElementController itemPrefab;
	public UIItemPickerController itemPickerController;
	public UIImageButton btnRemoveBrick;
	public UIImageButton btnHome;
	private LegacyVehicleController vehicleController;
	/// <summary>
	/// Categories are built in this array order. currentOrderID indexes it, and an index equal to
	/// Length means the vehicle is complete.
	/// </summary>
	private VehicleElementCategory[] vehicleElementOrder = new VehicleElementCategory[] {
		VehicleElementCategory.Bottom,
		VehicleElementCategory.Wheel,
		VehicleElementCategory.Front,
		VehicleElementCategory.Back };
	/// <summary>
	/// Index into vehicleElementOrder of the category the picker offers now. OnItemPicked
	/// increments it and the remove button decrements it.
	/// </summary>
	private int currentOrderID = 0;
	/// <summary>
	/// Set while the hide coroutine runs, so a delayed ShowItemPicker cannot reopen the picker on a
	/// panel that is being hidden.
	/// </summary>
	private bool isHiding;

	public void OnClickBtnRemoveBrick()
	{
		// At index 0 nothing has been placed yet, so there is nothing to remove.
		if ( currentOrderID < 1 ) {
			return;
		}

		LegacyVehicleController.Instance.RemoveLastVehicleElement();
		currentOrderID--;
		// The clamp keeps the index a valid array position. For example, from 2 (Front offered),
		// one removal gives 1 and the picker reopens with Wheel parts.
		currentOrderID = Mathf.Clamp(currentOrderID, 0, vehicleElementOrder.Length - 1);
		// Back at the first category the remove button is hidden again; OnItemPicked brings it
		// back.
		if ( currentOrderID == 0 ) {
			UITweenMoveController.StaticMoveOut(btnRemoveBrick.gameObject);
		}
		itemPickerController.MoveOut();
		// Cancelling any pending reopen means rapid taps schedule only one picker refresh, 0.5
		// seconds after the last tap, once the picker has moved out.
		if ( IsInvoking("ShowItemPicker") ) {
			CancelInvoke("ShowItemPicker");
		}
		Invoke("ShowItemPicker", 0.5f);

        // Track tap remove button
        FlurryController.Instance.TapRemoveBtn(false);
	}

	public override void Init()
	{
        // Track start building vehicle
        FlurryController.Instance.TapPlayBtn(false);
        FlurryController.Instance.StartBuildingScene(false);

		// The vehicle is parented to the build camera and placed 10 units in front of it and 2
		// units below.
		vehicleController = (LegacyVehicleController)Instantiate(vehiclePrefab);
		vehicleController.transform.parent = VehicleBuildCameraController.Instance.transform;
		vehicleController.transform.localPosition = new Vector3(0, -2.0f, 10);
		currentOrderID = 0;
		// The handlers added here are removed in CleanUp. A second Init without CleanUp would run
		// each handler twice per event.
		itemPickerController.OnItemPicked += OnItemPicked;
		LegacyVehicleController.Instance.OnPartAttached += OnPartAttached;
	}

	public override void CleanUp()
	{
		// vehicleController is non-null only while a build is unfinished, because OnPartAttached
		// nulls it on completion. This branch therefore records the build as cancelled and
		// destroys the partial vehicle, while a completed vehicle is left alive for the game
		// panel.
		if ( vehicleController != null ) {
			Destroy(vehicleController.gameObject);

            // Track Stop Scene
            Dictionary<string, string> parameters = new Dictionary<string,string>();
            parameters.Add(LEGOFlurryEventNames.STATUS, LEGOFlurryEventNames.CANCELED);
            FlurryController.Instance.StopBuildingScene(parameters, false);
        }
        else {
            // If vehicle controller is null it's because we have completed a vehicle (or this is the first time)
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add(LEGOFlurryEventNames.STATUS, LEGOFlurryEventNames.COMPLETE);
            FlurryController.Instance.StopBuildingScene(parameters, false);
        }
		itemPickerController.OnItemPicked -= OnItemPicked;
		LegacyVehicleController.Instance.OnPartAttached -= OnPartAttached;
	}

	public override void Show()
	{
		StartCoroutine(CoShow());
	}

	public override void Hide()
	{
		StartCoroutine(CoHide());
		// Stops any picker reopen that the remove button scheduled.
		CancelInvoke("ShowItemPicker");
	}

	private IEnumerator CoShow()
	{
		isHiding = false;
		ShowItemPicker();
		UITweenMoveController.StaticMoveIn(btnHome.gameObject);

		yield return new WaitForSeconds(0.4f);

		isDone = true;
	}

	private IEnumerator CoHide()
	{
		isHiding = true;

		UITweenMoveController.StaticMoveOut(itemPickerController.gameObject);
		UITweenMoveController.StaticMoveOut(btnRemoveBrick.gameObject);
		UITweenMoveController.StaticMoveOut(btnHome.gameObject);
		yield return new WaitForSeconds(0.4f);

		isDone = true;
	}

	private void ShowItemPicker()
	{
		if ( isHiding ) {
			return;
		}

		// One picker item is made per part controller in the current category, and the index i
		// doubles as the unlock index.
		VehicleElementController[] partControllers = VehiclePartLibrary.Instance.GetVehicleElementControllers(vehicleElementOrder[currentOrderID]);
		UIItemPickerElementController[] items = new UIItemPickerElementController[partControllers.Length];
		for ( int i = 0; i < items.Length; i++ ) {
			items[i] = (UIItemPickerElementController)Instantiate(itemPrefab);
			if ( VehiclePartLibrary.Instance.IsVehicleElementUnlocked(vehicleElementOrder[currentOrderID], i) ) {
                items[i].Init(partControllers[i].vehicleElementID, partControllers[i].iconName, 200f, true, true, partControllers[i].IsJustUnlocked);    
			}
			else {
				// Locked parts show a placeholder sprite and are created non-clickable, so only
				// unlocked parts can be picked.
				items[i].Init(partControllers[i].vehicleElementID, "Sgui_pointreward_empty", 200f, true, false, false);
			}
		}
		itemPickerController.Show(items);
	}

	private void OnItemPicked(UIItemPickerElementController item)
	{
		UITweenMoveController.StaticMoveIn(btnRemoveBrick.gameObject);
		GameObject partPrefab = VehiclePartLibrary.Instance.GetVehiclePartPrefab(
			vehicleElementOrder[currentOrderID],
			item.ItemID);
		LegacyVehicleController.Instance.AddVehiclePart(partPrefab);
		// The index advances now, but the next picker opens only when OnPartAttached fires for
		// this part.
		currentOrderID++;
	}

	private void OnPartAttached()
	{
		// An index equal to Length means all four categories have a part.
		if ( currentOrderID < vehicleElementOrder.Length ) {
			ShowItemPicker();
		}
		else {
			// Nulling the reference tells CleanUp the build was completed, so the vehicle survives
			// the panel change.
			vehicleController = null;
			UILegacyManager.ChangePanel(UIGamePanelController.Instance);
		}
	}
}
