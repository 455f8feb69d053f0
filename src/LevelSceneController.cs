/*
 * Runs one driving level. InitLevel builds the level, takes over the vehicle, starts the camera
 * follow and the stats, and logs the scene start. GotoTrophyScreen ends the level, unlocks a
 * trophy and reports the coins or a full unlock. A MenuSceneController found in InitLevel selects
 * the action buttons and the 3D menu; without one, UIGamePanelController and UILegacyManager are
 * used. So InitLevel must run before DisableButtons or GotoTrophyScreen.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelSceneController : MonoBehaviour {
    static LevelSceneController instance = null;
	
	public LegacyGameSceneController 	gameSceneController;
	
	public LevelBuilderController		levelBuilderController;
	public ActionButtonManager			actionButtonManager;
	public LegacyCameraController 		cameraController;
	public LevelBackgroundSpriteManager	backgroundSpriteManager;
									
	public BoxCollider					ceilingCollider;
	
	float 								levelWidth;
	
	MenuSceneController					menuSceneController;

    public GameObject 					vehicleGameObject;

    public LevelSceneController() {
	}
	
	public static LevelSceneController Instance {
        get {
            return instance;
        }
    }	
	public float LevelWidth {
		get {
			return levelWidth;
		}
	}
	
	void Awake () {
		instance = this;
	}
	
	void OnDestroy() {
        if (this.Equals(instance)) {
            instance = null;
		}
	}
	
	public void InitLevel(GameObject vehicleGameObject) {
		backgroundSpriteManager.Init();
		// The background is set up before the level is built. BuildLevel's return value becomes
		// LevelWidth.
		levelWidth = levelBuilderController.BuildLevel();		
		
		GoalController goalController = FindObjectOfType(typeof(GoalController)) as GoalController;
		// The goal's end building comes from the vehicle's Back element, so the vehicle needs a
		// LegacyVehicleController with a Back element that carries a VehicleElementController.
		goalController.SetEndBuildingSpriteName(vehicleGameObject.GetComponent<LegacyVehicleController>().GetVehicleElement(VehicleElementType.Back).GetComponent<VehicleElementController>().endBuildingSpriteName);
		
		
		this.vehicleGameObject = vehicleGameObject;
		// Reparented under this scene, the vehicle starts 2 units above the scene origin at 60%
		// scale.
		vehicleGameObject.transform.parent = transform;
		vehicleGameObject.transform.localPosition = Vector3.up * 2f;
		vehicleGameObject.transform.localScale = Vector3.one * 0.6f;
		
		vehicleGameObject.GetComponent<VehicleDriverController>().Activate(true);
		// A level started from the old 3D menu drives with the action buttons; the legacy 2D game
		// drives with its game panel's buttons.
		menuSceneController = FindObjectOfType(typeof(MenuSceneController)) as MenuSceneController;
		if(menuSceneController != null) {
			actionButtonManager.Init(vehicleGameObject);
			actionButtonManager.Show();
		}
		
		cameraController.FollowVehicle(vehicleGameObject.transform);
		
		GameStatsController.Instance.Init();
		FlurryController.Instance.StartDrivingScene(false);
	}

	/// <summary>
	/// The choice follows the MenuSceneController lookup stored by the last InitLevel.
	/// </summary>
	public void DisableButtons() {
		if(menuSceneController != null) {
			actionButtonManager.Hide(false);
		}
		else {
			UIGamePanelController.Instance.DisableButtons();
		}
	}

	public void GotoTrophyScreen() {
		DisableButtons();
		
		TrophyDataManager.Instance.UnlockTrophy();	
		if(menuSceneController != null) {
			// The old 3D menu leaves the level for its trophy menu.
			CleanUp();
			menuSceneController.Init(true);
		}
		else {
			UILegacyManager.ChangePanel(UITrophyMenuPanelController.Instance);
		}
		
		Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
		// While some parts are still locked, the coins collected are reported; otherwise a
		// full-unlock marker is sent. The driving scene is logged as stopped either way.
		if(!VehiclePartLibrary.Instance.IsAllVehicleElementsUnlocked()) {
			flurryParameters.Add(LEGOFlurryEventNames.COINS_COLLECTED, GameStatsController.Instance.CoinsCollected.ToString());
		}
		else {
			flurryParameters.Add(LEGOFlurryEventNames.ALL_PARTS_UNLOCKED, LEGOFlurryEventNames.COMPLETE);
		}
		FlurryController.Instance.StopDrivingScene(flurryParameters, false);
	}
		
	/// <summary>
	/// Takes down, in order, the level geometry, the camera (back to the origin), the vehicle found
	/// through LegacyVehicleController.Instance, and the level background.
	/// </summary>
	public void CleanUp() {
		levelBuilderController.DestroyLevel();
		cameraController.UnfollowVehicle();
		Destroy(LegacyVehicleController.Instance.gameObject);
		backgroundSpriteManager.RemoveLevelBackground();
	}
}
