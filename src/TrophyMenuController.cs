using UnityEngine;
using System.Collections.Generic;

public class TrophyMenuController : MonoBehaviour {
	public LegacyTrophyBuilderController	trophyBuilderController;
	public TrophyButtonManager				trophyButtonManager;
	public ParticleEmitter[]				legoConfetties;
	
	TrophyDataManager						trophyDataManager;
	
	public TrophyMenuController() {
	}
	
	public void Init(bool buildTrophy) {		
		trophyButtonManager.Init(this);
		ShowTrophyButtons(buildTrophy);
	}
	/// <summary>
	/// Turns on every confetti emitter and returns to the main menu five seconds later through
	/// GoBack, unless another menu has taken over by then.
	/// </summary>
	public void TrophyCompleted() {
		foreach (ParticleEmitter _pe in legoConfetties) {
			_pe.renderer.enabled = true;
		}
		
		foreach (ParticleEmitter _pe in legoConfetties) {
			_pe.emit = true;
		}
		
		Invoke("GoBack", 5f);
	}
	public void GoBack() {
		// GoBack is also invoked on a timer, so it first checks for a menu change already in
		// progress and does nothing in that case.
		MenuSceneController _msc = FindObjectOfType(typeof(MenuSceneController)) as MenuSceneController;
		if(_msc.IsChangeing)
			return;
			
		trophyButtonManager.ScrollToZero();
		
		Utilities.GetAudioManager().PlayButtonSound();
		_msc.ShowMainMenu(false);
	}
	
	/// <summary>
	/// Called when another menu takes over this one. It cancels the delayed GoBack, hides and stops
	/// the confetti, then clears the built trophy and the buttons.
	/// </summary>
	public void CleanUp() {
		Debug.Log("Clean up trophies");
		CancelInvoke("GoBack");
		foreach (ParticleEmitter _pe in legoConfetties) {
			_pe.renderer.enabled = false;
		}

		foreach (ParticleEmitter _pe in legoConfetties) {
			_pe.emit = false;
		}		
				
		trophyBuilderController.CleanUp();
		trophyButtonManager.Remove();
	}
	
	public void ShowTrophyButtons(bool instant) {
		trophyButtonManager.Show(trophyDataManager.GetTrophyIconNames(), instant);
	}
	public void HideTrophyButtons() {
		trophyButtonManager.Hide();
	}
	/// <summary>
	/// A locked trophy is ignored, so the buttons stay on screen. The index must be within
	/// trophyData.
	/// </summary>
	public void ShowTrophy(int trophyNumber) {
		if(trophyDataManager.trophyData[trophyNumber].IsUnlocked) {
			HideTrophyButtons();
			trophyBuilderController.Init(trophyDataManager.GetTrophyPrefab(trophyNumber));
		}
	}	
	
	void Awake() {
		trophyDataManager = FindObjectOfType(typeof(TrophyDataManager)) as TrophyDataManager;
		trophyBuilderController.OnTrophyComplete += TrophyCompleted;
	}
}
