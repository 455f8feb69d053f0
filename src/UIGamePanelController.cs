/*
 * Runs the driving HUD. On Init it hides the controls, loads the game scene additively if its
 * controller is absent, and hands the built vehicle to the level scene. On Show it reveals the
 * coin row and, after 0.8 seconds, the control buttons that match the vehicle's settings. Press
 * and release callbacks go to the vehicle driver: drive and fly act as held inputs, while jump and
 * action fire once on press. A static Instance is set in Awake and cleared in OnDestroy only if it
 * still points to this object; the coin row's unlock sequence uses it to hide and restore these
 * buttons.
 */
using UnityEngine;

public class UIGamePanelController : UILegacyPanelController
{
	private static UIGamePanelController instance;
	
	public UIButton btnDrive;
	public UIButton btnJump;
	public UIButton btnFly;
	public UIButton btnAction;
	public GameObject coinObj;
	public GameObject lockObj;
	
	public static UIGamePanelController Instance
	{
		get
		{
			return instance;
		}
	}
	
	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		if (this.Equals( instance ))
		{
			instance = null;
		}
	}
	
	public void PressButton(GameObject pressedBtn)
	{
		// Input is ignored until a driver exists, for example while the game scene is still
		// loading.
		if ( VehicleDriverController.Instance == null ) {
			return;
		}
		
		if ( btnDrive.gameObject == pressedBtn ) {
			VehicleDriverController.Instance.Accelerate(true);
		}
		
		if ( btnJump.gameObject == pressedBtn ) {
			VehicleDriverController.Instance.Jump();
		}
		
		if ( btnFly.gameObject == pressedBtn ) {
			VehicleDriverController.Instance.Hover(true);
		}
		
		if ( btnAction.gameObject == pressedBtn ) {
			VehicleDriverController.Instance.MakeAction();
		}
	}
	
	/// <summary>
	/// Only drive and fly have a release action; jump and action act once on press.
	/// </summary>
	public void ReleaseButton(GameObject releaseBtn)
	{
		if ( VehicleDriverController.Instance == null ) {
			return;
		}
		
		if ( btnDrive.gameObject == releaseBtn ) {
			VehicleDriverController.Instance.Accelerate(false);
		}
		
		if ( btnFly.gameObject == releaseBtn ) {
			VehicleDriverController.Instance.Hover(false);
		}
	}
	
	public override void Init()
	{
		isDone = false;
		DisableButtons();
		UILegacyCoinRowController.Instance.Init();
		StartCoroutine(CoInit());
	}
	
	public override void CleanUp()
	{
		LevelSceneController.Instance.CleanUp();
		UIMenuBackgroundRoot.Instance.Load();
	}
	
	public override void Show()
	{
		StartCoroutine(CoShow());
	}
	
	public override void Hide()
	{
		StartCoroutine(CoHide());
	}
	
	public void ShowButtons()
	{
		VehicleSettings vehicleSettings = LegacyVehicleController.Instance.settings;

        // Jump and drive are exclusive. A jumping vehicle gets no drive button, and CoShow starts
        // it accelerating instead.
        if (vehicleSettings.IsJumpEnabled) {
			ToggleVisibility(btnJump.gameObject, true);
		}
		else {
			ToggleVisibility(btnDrive.gameObject, true);
		}
		if ( vehicleSettings.IsFlyEnabled ) {
			ToggleVisibility(btnFly.gameObject, true);
		}
		if ( vehicleSettings.IsOneShotActionEnabled || vehicleSettings.IsToggeleActionEnabled ) {
			ToggleVisibility(btnAction.gameObject, true);
		}
		// The coin row is shown instantly, without a tween.
		ToggleVisibility(coinObj, true, true);
	}
	
	public void ShowLock()
	{
		ToggleVisibility(lockObj, true);
	}
	
	public override void DisableButtons ()
	{
		ToggleVisibility(btnDrive.gameObject, false);
		ToggleVisibility(btnJump.gameObject, false);
		ToggleVisibility(btnFly.gameObject, false);
		ToggleVisibility(btnAction.gameObject, false);
		ToggleVisibility(coinObj, false);
		ToggleVisibility(lockObj, false);
	}

	/// <summary>
	/// The collider is switched along with visibility, so a button that has moved out cannot
	/// receive taps. isInstant maps to animated = false on the tween controller.
	/// </summary>
	private void ToggleVisibility(GameObject obj, bool toggleBool, bool isInstant = false)
	{
		if ( obj.collider != null ) {
			obj.collider.enabled = toggleBool;
		}
		if ( toggleBool ) {
			UITweenMoveController.StaticMoveIn(obj, !isInstant);
		}
		else {
			UITweenMoveController.StaticMoveOut(obj, !isInstant);
		}
	}
	
	/// <summary>
	/// This overload shows only the movement buttons for the given settings and leaves action,
	/// coins and lock untouched.
	/// </summary>
	public void ShowButtons(VehicleSettings settings)
	{
        if (settings.IsJumpEnabled) {
			ToggleVisibility(btnJump.gameObject, true);
		}
		else {
			ToggleVisibility(btnDrive.gameObject, true);
		}
		if ( settings.IsFlyEnabled ) {
			ToggleVisibility(btnFly.gameObject, true);
		}
	}
	
	private System.Collections.IEnumerator CoInit()
	{
		UIMenuBackgroundRoot.Instance.Unload();

		// The game scene is loaded additively only when its controller is missing. The coroutine
		// polls every frame until the load finishes, and only then uses
		// LegacyGameSceneController.Instance.
		if ( LegacyGameSceneController.Instance == null ) {
			AsyncOperation load = Application.LoadLevelAdditiveAsync("GameScene");
			while ( !load.isDone ) {
				yield return null;
			}
		}

		LegacyGameSceneController.Instance.ShowLevelScene(LegacyVehicleController.Instance.gameObject);
		isDone = true;
	}
	
	private System.Collections.IEnumerator CoShow()
	{
		ToggleVisibility(coinObj, true, true);
		UILegacyCoinRowController.Instance.Show();

		yield return new WaitForSeconds(0.8f);
		
		ShowButtons();
		Utilities.GetAudioManager().FadeMusic(false);
		// A jump-enabled vehicle has no drive button, so acceleration is switched on here and
		// stays on.
		if ( LegacyVehicleController.Instance.settings.IsJumpEnabled ) {
			VehicleDriverController.Instance.Accelerate(true);
		}
		
		isDone = true;
	}
	
	private System.Collections.IEnumerator CoHide()
	{
		DisableButtons();
		// Hide waits 2 seconds before setting isDone.
		yield return new WaitForSeconds(2.0f);
		
		isDone = true;
	}
}
