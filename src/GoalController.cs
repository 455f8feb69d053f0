/*
 * Ends a level: when an object with a vehicle driver enters the goal trigger, its driver is
 * deactivated, the level buttons are disabled, and after 1.2 s a present rises into place with
 * music, sound and particles. The present then leads to the trophy screen on a tap or
 * automatically after 3 s, whichever comes first.
 */
using System.Collections;
using UnityEngine;

public class GoalController : MonoBehaviour {
	public GameObject goalBuilding;
	public GameObject present;

	public ParticleEmitter[] emitters;
	
	private LevelSceneController levelSceneController;

	private bool isActivated;
	private bool isTapped;
	private Vector3 presentOnScreenPosition;
	
	public void PresentClicked()
	{
		// isTapped lets only the first of the tap and the 3 s timer through; ActivatePresent
		// clears it, so taps made before then are forgotten.
		if (isTapped) return;
		isTapped = true;
		
		if (!isActivated) return;
		
		levelSceneController.GotoTrophyScreen();
	}
	
	public void SetEndBuildingSpriteName(string spriteName)
	{
		goalBuilding.GetComponent<tk2dSprite>().spriteId = goalBuilding.GetComponent<tk2dSprite>().GetSpriteIdByName(spriteName);
	}
	
	public void ActivatePresent()
	{
		Utilities.GetAudioManager().PlayMusic();
		Utilities.GetAudioManager().PlayPresentSound();
		EmitParticles(true);

		Hashtable ht = new Hashtable();
		ht.Add("position", presentOnScreenPosition);
		ht.Add("time", 1.0f);
		ht.Add("islocal", true);
		ht.Add("easetype", iTween.EaseType.easeOutExpo);
		iTween.MoveTo(present, ht);
		
		isTapped = false;
		Invoke("PresentClicked", 3f);
	}

	void OnTriggerEnter(Collider triggerCollider)
	{
		if (isActivated) return;
		
		VehicleDriverController vehicleDriverController = triggerCollider.GetComponent<VehicleDriverController>();
		if (vehicleDriverController != null)
		{
			vehicleDriverController.Activate(false);
			levelSceneController.DisableButtons();

			Invoke("ActivatePresent", 1.2f);
			
			isActivated = true;
		}
	}
	
	public float GetRightMostPosition()
	{
		// Centre plus half the width, which is the right edge of the building's renderer bounds.
		return goalBuilding.renderer.bounds.center.x + goalBuilding.renderer.bounds.size.x * 0.5f;
	}
	
	void Awake()
	{
		isActivated = false;
		levelSceneController = FindObjectOfType(typeof(LevelSceneController)) as LevelSceneController;
		// Keeps the present's resting local position as the tween target, then parks the present
		// 13 units lower until ActivatePresent.
		presentOnScreenPosition = present.transform.localPosition;
		present.transform.localPosition += Vector3.down * 13f;
	}
	
	void EmitParticles(bool emitBool)
	{
		foreach (ParticleEmitter emitter in emitters)
			emitter.emit = emitBool;
	}
}
