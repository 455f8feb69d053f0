/*
 * Moves between menus placed side by side under one root, by moving the root so the chosen menu
 * lands at the origin. Each Show method records the old and new menu, then slides over 0.4 s or
 * jumps at once; settings fades the camera instead. When the move ends, the old menu gets a
 * CleanUp message. While a change runs, any further Show call returns and does nothing.
 */
using UnityEngine;
using System.Collections;

public class MenuSceneController : MonoBehaviour {
	public MainMenuController 	mainMenuController;
	public BuildMenuController	buildSceneController;
	public TrophyMenuController	trophyMenuController;
	public GameObject			settingMenuController;
	
	GameObject					curMenu;
	GameObject					oldMenu;
	
	bool						isChangeing;
		
	public MenuSceneController() {
	}
	
	public bool IsChangeing {
		get { return isChangeing; }
	}
	
	public void Init(bool gotoTrophyScreen) {
		BackgroundSpriteController[] _bgScs = GetComponentsInChildren<BackgroundSpriteController>();
		foreach (BackgroundSpriteController _bgSc in _bgScs) {
			_bgSc.Init();
		}
		
		if(gotoTrophyScreen)
			ShowTrophyMenu(true);
		else
			ShowMainMenu(true);
		
	}
	
	public void CleanUp() {
		curMenu = oldMenu = null;
		isChangeing = false;
		
		BackgroundSpriteController[] _bgScs = GetComponentsInChildren<BackgroundSpriteController>();
		foreach (BackgroundSpriteController _bgSc in _bgScs) {
			_bgSc.Unload();
		}
	}
	
	public void ShowMainMenu(bool firstTime) {
		if(isChangeing)
			return;

		SetCurrentMenu(mainMenuController.gameObject);
		mainMenuController.Init();
		
		// Moving the root to minus the menu's local position brings that menu to the origin.
		// Example: a menu at local (30, 0, 0) needs the root at (-30, 0, 0).
		AnimateMenuChange(-mainMenuController.transform.localPosition, firstTime);
	}
	public void ShowBuildMenu() {
		if(isChangeing)
			return;
		
		SetCurrentMenu(buildSceneController.gameObject);
		buildSceneController.Init();
		
		AnimateMenuChange(-buildSceneController.transform.localPosition, false);
	}
	public void ShowTrophyMenu() {
		ShowTrophyMenu(false);
	}
	public void ShowTrophyMenu(bool buildTrophy) {
		if(isChangeing)
			return;

		SetCurrentMenu(trophyMenuController.gameObject);
		
		// buildTrophy is also the instant flag, so the trophy menu reached from a level appears
		// without a slide.
		AnimateMenuChange(-trophyMenuController.transform.localPosition, buildTrophy);
		trophyMenuController.Init(buildTrophy);
	}
	public void ShowSettingsMenu() {
		if(isChangeing)
			return;

		SetCurrentMenu(settingMenuController.gameObject);
		
		FadeMenuChange(-settingMenuController.transform.localPosition);
	}
	
	void SetCurrentMenu(GameObject newMenu) {
		oldMenu = curMenu;
		curMenu = newMenu.gameObject;
	}
	
	void AnimateMenuChange(Vector3 newPosition, bool instant) {
		isChangeing = true;
		if(!instant) {
			Hashtable _ht = new Hashtable();
			_ht.Add("position", newPosition);
			_ht.Add("time", 0.4f);
			// iTween calls AnimationEnded by name on this object when the move ends; until then
			// isChangeing stays true.
			_ht.Add("oncomplete", "AnimationEnded");
			iTween.MoveTo(gameObject, _ht);
		}
		else {
			gameObject.transform.localPosition = newPosition;
			AnimationEnded();
		}
	}
	
	void FadeMenuChange(Vector3 newPosition) {
		isChangeing = true;
		StartCoroutine(CoFadeMenuChange(newPosition));
	}
	
	void AnimationEnded() {
		if(oldMenu != null)
			oldMenu.SendMessage("CleanUp", SendMessageOptions.DontRequireReceiver);
		isChangeing = false;
	}
	
	IEnumerator CoFadeMenuChange(Vector3 newPosition) {
		// The root moves while the screen is faded out: a 0.3 s fade, a 0.5 s wait, the move, then
		// AnimationEnded runs at once while the 0.3 s fade back in continues.
		iTween.CameraFadeTo(1f, 0.3f);
		
		yield return new WaitForSeconds(0.5f);
		
		gameObject.transform.localPosition = newPosition;
		
		iTween.CameraFadeTo(0, 0.3f);
		
		AnimationEnded();
	}
	
}
