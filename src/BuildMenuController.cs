/*
 * Drives the vehicle build menu: the player picks one part for each category in a fixed order, the
 * part is attached to a vehicle created under this object, and after the last category the
 * finished vehicle is handed to the level scene. A small state field gates input, so a part is
 * only accepted while buttons are on offer. Attachment is asynchronous: PartChosen asks the
 * vehicle to add a part, and the vehicle's OnPartAttached event calls PartAttached, which advances
 * the category index and schedules the next menu or the game start with Invoke.
 * RemoveLatestAddedVehicleElement cancels those scheduled calls and steps back.
 */
using UnityEngine;
using System.Collections.Generic;

public class BuildMenuController : MonoBehaviour {

	public VehiclePartLibrary vehiclePartLibrary;
	public VehiclePartButtonManager vehiclePartButtonManager;
	
	public GameObject vehiclePrefab;

	private MenuSceneController menuSceneController;
	private LegacyVehicleController vehicleController;

	private BuildSceneState buildSceneState;
	
	/// <summary>
	/// Index into vehicleElementOrder for the category being chosen; it reaches
	/// vehicleElementOrder.Length once all four parts are attached.
	/// </summary>
	private int currentElementCatID;
	private VehicleElementCategory[] vehicleElementOrder = new VehicleElementCategory[] {
		VehicleElementCategory.Bottom,
		VehicleElementCategory.Wheel,
		VehicleElementCategory.Front,
		VehicleElementCategory.Back};
	
	public void Init()
	{
		buildSceneState = BuildSceneState.Init;
		
		BackgroundSpriteController[] backgroundSprites = GetComponentsInChildren<BackgroundSpriteController>();
		foreach (BackgroundSpriteController backgroundSprite in backgroundSprites)
			backgroundSprite.Init();
		
		vehiclePartButtonManager.Init(this);
		
		CreateVehicle();

		currentElementCatID = 0;
		ShowVehicleElementButtons(true);
	}
	
	/// <summary>
	/// Parameterless overload so that Invoke, which calls by name without arguments, can reopen the
	/// menu while keeping the list's scroll position.
	/// </summary>
	public void ShowVehicleElementButtons()
	{
		ShowVehicleElementButtons(false);
	}
	
	public void ShowVehicleElementButtons(bool scrollToZero)
	{
		VehicleElementController[] controllers =
			vehiclePartLibrary.GetVehicleElementControllers(vehicleElementOrder[currentElementCatID]);
		
		string[] iconNames = new string[controllers.Length];
		for (int i=0; i<controllers.Length; i++)
		{
			// Locked parts get an empty icon name, which keeps the array aligned with the
			// controllers so that a button index equals the part number passed to PartChosen.
			if (controllers[i].IsUnlocked) iconNames[i] = controllers[i].iconName;
			else iconNames[i] = string.Empty;
		}
		
		vehiclePartButtonManager.Show(iconNames, scrollToZero);
		
		buildSceneState = BuildSceneState.ChooseElement;
	}
	
	public void PartChosen(int partNumber)
	{		
		// Ignores taps while a part is being attached or before Init; locked parts, which show an
		// empty icon, are rejected too.
		if (buildSceneState != BuildSceneState.ChooseElement) return;
		if (!vehiclePartLibrary.IsVehicleElementUnlocked(vehicleElementOrder[currentElementCatID], partNumber)) return;
		
		Utilities.GetAudioManager().PlayButtonSound();
		
		vehiclePartButtonManager.Hide();
		
		buildSceneState = BuildSceneState.AttachElement;
		
		GameObject vehiclePart = vehiclePartLibrary.GetVehiclePartPrefab(
			vehicleElementOrder[currentElementCatID], partNumber);
		vehicleController.AddVehiclePart(vehiclePart);
	}
	
	public void PartAttached()
	{
		// Example: attaching the Front part moves the index from 2 to 3, so Back is offered after
		// 0.5 s; attaching Back makes it 4 and the game starts after 0.3 s.
		currentElementCatID++;
		if (currentElementCatID < vehicleElementOrder.Length)
		{
			buildSceneState = BuildSceneState.ChooseElement;
			Invoke("ShowVehicleElementButtons", 0.5f);
		}
		else
		{
			Invoke("StartGame", 0.3f);
		}
	}
	
	public void RemoveLatestAddedVehicleElement()
	{
		CancelInvoke("StartGame");
		CancelInvoke("ShowVehicleElementButtons");
		
		HelpBuildArrowController[] helpBuildArrows = GetComponentsInChildren<HelpBuildArrowController>();
		foreach (HelpBuildArrowController helpBuildArrow in helpBuildArrows)
			Destroy(helpBuildArrow.gameObject);

		// During attachment the part being added is removed and the same category is offered
		// again. Otherwise (also once the last part is attached and the game is about to start)
		// the previous category's part is removed and the index steps back, but not below the
		// first category.
		if (buildSceneState == BuildSceneState.AttachElement && currentElementCatID < vehicleElementOrder.Length)
		{
			vehicleController.RemoveLastVehicleElement();			
			ShowVehicleElementButtons(false);
		}
		else if (currentElementCatID > 0)
		{
			vehicleController.RemoveLastVehicleElement();
			currentElementCatID--;
			
			vehiclePartButtonManager.Hide();
			
			Invoke("ShowVehicleElementButtons", 0.5f);
		}
	}
	
	public void StartGame()
	{
		vehiclePartButtonManager.Remove();
		
		LegacyGameSceneController gameSceneController =
			FindObjectOfType(typeof(LegacyGameSceneController)) as LegacyGameSceneController;
		gameSceneController.ShowLevelScene(vehicleController.gameObject);
	}
	
	public void GotoMainMenu()
	{
		if (menuSceneController.IsChangeing) return;
		
		Utilities.GetAudioManager().PlayButtonSound();
		
		vehiclePartButtonManager.ScrollToZero();
		
		menuSceneController.ShowMainMenu(false);
	}
	
	public void CleanUp()
	{
		CancelInvoke("ShowVehicleElementButtons");
		
		vehiclePartButtonManager.Remove();
		
		Destroy(vehicleController.gameObject);
	}
	
	void Awake()
	{
		menuSceneController = FindObjectOfType(typeof(MenuSceneController)) as MenuSceneController;
	}
	
	void CreateVehicle()
	{
		GameObject vehicleGameObject = Instantiate(vehiclePrefab) as GameObject;
		vehicleGameObject.transform.parent = this.transform;
		vehicleGameObject.transform.localPosition = Vector3.down * 2f;
		vehicleController = vehicleGameObject.GetComponent<LegacyVehicleController>();
		vehicleController.OnPartAttached += PartAttached;
	}
}
