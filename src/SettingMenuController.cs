/*
 * Settings panel that slides up from 20 units below its scene position. Home slides it away and
 * hands control back to the main menu; reset fades the camera and music out and reloads the
 * loading scene.
 */
using System.Collections;
using UnityEngine;

public class SettingMenuController : MonoBehaviour {

	public tk2dButton resetButton;
	
	private TrophyDataManager trophyDataManager;
	private VehiclePartLibrary vehiclePartLibrary;
	private MainMenuController mainMenuController;
	
	private Vector3 onScreenPosition;
	private bool isActive;
	
	private Vector3 offScreenDirection = Vector3.down * 20f;

	public void Show()
	{
		// The reset button appears only when any trophy or vehicle element is unlocked.
		resetButton.gameObject.SetActive(trophyDataManager.IsAnyTrophiesUnlocked()
			|| vehiclePartLibrary.IsAnyVehicleElementsUnlocked());
		
		iTween.MoveTo(gameObject, onScreenPosition, 0.5f);
		isActive = true;
	}
	
	public void TapHomeButton()
	{
		if (!isActive) return;
		// isActive makes home and reset each act once per Show.
		isActive = false;
		
		Hide();
		Utilities.GetAudioManager().PlayButtonSound();
		mainMenuController.ReEnvokeFromSettingsMenu();
	}
	
	public void TapResetButton()
	{
		if (!isActive) return;
		isActive = false;
		
		Hide();
		Utilities.GetAudioManager().PlayButtonSound();
		StartCoroutine(CoResetGame());
	}

	void Awake()
	{
		trophyDataManager = FindObjectOfType(typeof(TrophyDataManager)) as TrophyDataManager;
		vehiclePartLibrary = FindObjectOfType(typeof(VehiclePartLibrary)) as VehiclePartLibrary;
		mainMenuController = FindObjectOfType(typeof(MainMenuController)) as MainMenuController;

		// save old position
		onScreenPosition = transform.position;
		transform.position += offScreenDirection;
	}
	
	private void Hide()
	{
		iTween.MoveTo(gameObject, onScreenPosition + offScreenDirection, 0.5f);
	}
	
	private IEnumerator CoResetGame()
	{
		// fade out
		iTween.CameraFadeTo(1.0f, 0.5f);
		Utilities.GetAudioManager().FadeMusic(false);
		
		// Waits for the 0.5 s fade to finish before the scene is reloaded.
		yield return new WaitForSeconds(0.5f);
		
		Debug.LogError("Cannot reset game", gameObject);
		Application.LoadLevel("LoadScene");
	}
}
