/*
 * Main menu with three buttons handled by its own touch tracking: each finger's press is raycast
 * against the GUI layer and enlarges the hit object, and a release over the same object triggers
 * play, trophies or settings. Any accepted tap deactivates the menu so that only one action runs;
 * Init, also called when returning from settings, reactivates it and resets the button scales.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {
	public GameObject bottomBar;
	public GameObject logo;
	public GameObject settingsButton;
	
	public GameObject playBtn;
	public GameObject trophyBtn;
	public GameObject settingsBtn;
	
	private const int maxFingers = 11;
	
	private MenuSceneController menuSceneController;
	
	private SettingMenuController settingMenuController;
	
	private bool isActive;
	private int guiLayer;

	/// <summary>
	/// Indexed by fingerId; holds the finger's last screen position while it is down and null
	/// otherwise, so fingers with an id of 11 or more are ignored.
	/// </summary>
	private Vector3?[] downTouchPositions = new Vector3?[maxFingers];
	
	private GameObject[] downTouchGameObjects = new GameObject[maxFingers];
	
	public void Init()
	{
		isActive = true;
		
		for (int i=0; i < downTouchPositions.Length; i++)
			downTouchPositions[i] = null;
		
		settingsBtn.transform.localScale = playBtn.transform.localScale = trophyBtn.transform.localScale = Vector3.one;
	}
	
	// Play logic
	public void TapPlayButton()
	{
		if (!isActive || menuSceneController.IsChangeing) return;
		isActive = false;
		
		menuSceneController.ShowBuildMenu();	
	}
	
	// Trophies logic
	public void TapTrophyButton()
	{
		if (!isActive || menuSceneController.IsChangeing) return;
		isActive = false;
		
		menuSceneController.ShowTrophyMenu();
	}
	
	public void TapSettingButton()
	{
		if (!isActive) return;
		isActive = false;

		// Dims the camera to 0.4 over 0.4 s while settings are shown; ReEnvokeFromSettingsMenu
		// fades it back to 0.
		iTween.CameraFadeTo(0.4f, 0.4f);

		settingMenuController.Show();
	}
	
	public void ReEnvokeFromSettingsMenu()
	{
		iTween.CameraFadeTo(0.0f, 0.4f);
		
		Init();
	}

	void Awake()
	{
		if (Utilities.IsIpad())
		{
			bottomBar.transform.localPosition += Vector3.down * 2f;

			logo.transform.localPosition += Vector3.up * 2f + Vector3.left;
			settingsButton.transform.localPosition += Vector3.up * 2f + Vector3.right;
		}
		
		menuSceneController = FindObjectOfType(typeof(MenuSceneController)) as MenuSceneController;
		settingMenuController = FindObjectOfType(typeof(SettingMenuController)) as SettingMenuController;
		
		guiLayer = 1 << LayerMask.NameToLayer("GUI");
	}
	
	void Update()
	{
		if (!isActive)
			return;
		
		for (int i=0; i < downTouchPositions.Length; i++)
		{
			Vector3? downTouchPosition = downTouchPositions[i];
			Touch? touch = GetTouch(i);
			
			// The position stored in the previous frame tells a new press apart from a held finger
			// and, once the finger is gone, gives the release point.
			if (!downTouchPosition.HasValue && touch.HasValue) PressGUI(touch.Value.position, i);
			if (touch.HasValue) downTouchPositions[i] = touch.Value.position;
			if (downTouchPosition.HasValue && !touch.HasValue)
			{
				ReleaseGUI(downTouchPosition.Value, i);
				downTouchPositions[i] = null;
			}
		}
	}
	
	private void PressGUI(Vector2 position, int fingerID)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, float.MaxValue, guiLayer))
		{
				GameObject currentGameObject = hit.collider.gameObject;
				downTouchGameObjects[fingerID] =currentGameObject;
				iTween.ScaleTo(currentGameObject, Vector3.one * 1.1f, 0.3f);
		}
	}
	
	private void ReleaseGUI(Vector2 position, int fingerID)
	{
		Ray ray = Camera.main.ScreenPointToRay(position);
		RaycastHit hit;
		if (Physics.Raycast(ray, out hit, float.MaxValue, guiLayer))
		{
				GameObject currentGameObject = hit.collider.gameObject;
			
				// Only a release over the object that was pressed counts; for example, pressing
				// play and lifting over trophies triggers nothing, but play still shrinks back.
				if (downTouchGameObjects[fingerID] == currentGameObject)
				{
					Utilities.GetAudioManager().PlayButtonSound();
					
					if (currentGameObject == playBtn) TapPlayButton();
					else if (currentGameObject == trophyBtn) TapTrophyButton();
					else if (currentGameObject == settingsBtn) TapSettingButton();
				}
		}
		if (downTouchGameObjects[fingerID] != null)
		  iTween.ScaleTo(downTouchGameObjects[fingerID], Vector3.one, 0.3f);
		downTouchGameObjects[fingerID] = null;
	}
	
	// get the touch of a certain finger
	private Touch? GetTouch(int touchID)
	{
		// Linear search of this frame's touches; null means the finger is not down.
		foreach (Touch touch in Input.touches)
			if (touch.fingerId == touchID) return touch;
		
		return null;
	}
}
