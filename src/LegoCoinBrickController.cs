/*
 * Runs the brick unlock sequence: it unlocks a vehicle element through the library, freezes game
 * time, dims the camera, then punches, centres, pauses, opens and blows up the brick before
 * showing the unlocked element's icon and sliding it away. Each step is an iTween whose
 * "oncomplete" names the next private method, so the steps run as a chain of message calls on this
 * object. CleanUpAndResumeGame ends the chain by putting the brick back at the position Awake
 * recorded and restoring time, sound and the camera fade.
 */
using System.Collections;

using UnityEngine;

/// <summary>
/// This controls our lego brick prefab on animation, unlocking etc.
/// </summary>
public class LegoCoinBrickController : MonoBehaviour {
	
	/// <summary>
	/// Our lego sprite names for ingame brick animations.
	/// </summary>
	public string emptyBrickSpriteName;
	/// <summary>
	/// The filled sprite is shown when the unlock starts and the open sprite when the brick bursts;
	/// Init resets to the empty one.
	/// </summary>
	public string filledBrickSpriteName;
	public string openBrickSpriteName;
	
	/// <summary>
	/// The unlocked vehicle element sprite, shown in unlock animation.
	/// </summary>
	public tk2dSprite unlockedVehicleElementSprite;
	
	/// <summary>
	/// The brick sprite which is our main sprite.
	/// </summary>
	private tk2dSprite brickSprite;
	
	/// <summary>
	/// The original position.
	/// </summary>
	private Vector3 orgPosition;
	
	/// <summary>
	/// The vehicle part library.
	/// </summary>
	private VehiclePartLibrary vehiclePartLibrary;
	
	/// <summary>
	/// The name of the unlocked vehicle element icon.
	/// </summary>
	private string unlockedVehicleElementIconName;
	
	
	/// <summary>
	/// Uses brickSprite cached in Awake, so it must run after Awake.
	/// </summary>
	public void Init() {
		brickSprite.spriteId = brickSprite.GetSpriteIdByName( emptyBrickSpriteName );
		brickSprite.scale = Vector3.one;
		brickSprite.transform.localScale = Vector3.one;
	}
	
	
	public void StartUnlockAnimation() {
		// The element is unlocked before any animation plays; its icon name is held until
		// ShowNewVehicleElement displays it.
		unlockedVehicleElementIconName = vehiclePartLibrary.UnlockVehicleElementAndReturnIconName();
		BeginUnlockAnimation();
	}
	
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		vehiclePartLibrary = FindObjectOfType(typeof(VehiclePartLibrary)) as VehiclePartLibrary;
		brickSprite = GetComponent<tk2dSprite>();
		if(Utilities.IsIpad()) {
			// Move right on ipad
			transform.localPosition += Vector3.right*1;
		}
		// Recorded after the iPad shift, so the reset in CleanUpAndResumeGame returns the brick to
		// the shifted spot.
		orgPosition = transform.localPosition;
	}
	
	
	private void BeginUnlockAnimation() {
		// With timeScale at 0 the game stops, so every tween in the chain sets "ignoretimescale";
		// without it the tween would never advance and the chain would stall.
		Time.timeScale = 0;
		Utilities.GetAudioManager().MuteInUnlock(true);
		Hashtable htFade = new Hashtable();
		htFade.Add("amount", 0.3f);
		htFade.Add("time", 0.3f);
		htFade.Add("ignoretimescale", true);
		iTween.CameraFadeTo(htFade);
		brickSprite.spriteId = brickSprite.GetSpriteIdByName( filledBrickSpriteName );
		brickSprite.scale = Vector3.one * 0.5f;
		Hashtable htPunch = new Hashtable();
		htPunch.Add("ignoretimescale", true);
		htPunch.Add("amount", Vector3.one * 0.4f);
		htPunch.Add("time", 0.5f);
		// The "oncomplete" strings must match method names exactly; renaming a step breaks the
		// chain silently.
		htPunch.Add("oncomplete", "MoveBrickToCenter");
		iTween.PunchScale(gameObject, htPunch);
	}
	
	
	private void MoveBrickToCenter() {
		Hashtable htMove = new Hashtable();
		htMove.Add("ignoretimescale", true);
		// Target is half the world height up and one unit along negative z, while ScaleTo grows
		// the brick to 2 over the same 0.4 seconds.
		htMove.Add("position", (Vector3.up * (DisplayInfo.worldBorders.height*0.5f)) + (Vector3.back));
		htMove.Add("islocal", true);
		htMove.Add("time", 0.4f);
		htMove.Add("oncomplete", "DelayBounchBrick");
		iTween.MoveTo(gameObject, htMove);
		Hashtable htScale = new Hashtable();
		htScale.Add("ignoretimescale", true);
		htScale.Add("scale", Vector3.one * 2f);
		htScale.Add("time", 0.4f);
		iTween.ScaleTo(gameObject, htScale);
	}
	
	
	private void DelayBounchBrick() {
		Hashtable ht = new Hashtable();
		ht.Add("ignoretimescale", true);
		// A MoveBy of zero acts as a one-second wait that still runs while time is frozen.
		ht.Add("amount", Vector3.zero);
		ht.Add("time", 1);
		ht.Add("oncomplete", "BounchBrickOpen");
		iTween.MoveBy(gameObject, ht);
	}
	
	
	private void BounchBrickOpen() {
		Utilities.GetAudioManager().PlayUnlockSound();
		brickSprite.spriteId = brickSprite.GetSpriteIdByName( openBrickSpriteName );
		// Jumping to 2.5 and then scaling down to 2 over 0.15 seconds gives the opened brick a
		// short pop.
		brickSprite.transform.localScale = Vector3.one * 2.5f;
		Hashtable htScale = new Hashtable();
		htScale.Add("ignoretimescale", true);
		htScale.Add("time", 0.15f);
		htScale.Add("scale", Vector3.one * 2f);
		htScale.Add("easetype", iTween.EaseType.linear);
		iTween.ScaleTo(gameObject, htScale);
		Hashtable htDelay = new Hashtable();
		htDelay.Add("ignoretimescale", true);
		htDelay.Add("amount", Vector3.zero);
		htDelay.Add("time", 1.3f);
		htDelay.Add("oncomplete", "BounchBrickFadeOut");
		iTween.MoveBy(gameObject, htDelay);
	}
	
	
	private void BounchBrickFadeOut() {
		Hashtable ht = new Hashtable();
		ht.Add("ignoretimescale", true);
		ht.Add("time", 0.2f);
		ht.Add("scale", Vector3.one * 3f);
		ht.Add("easetype", iTween.EaseType.linear);
		ht.Add("oncomplete", "ShowNewVehicleElement");
		iTween.ScaleTo(gameObject, ht);
	}
	
	
	private void ShowNewVehicleElement() {
		Utilities.GetAudioManager().PlayFanfareSound();
		brickSprite.renderer.enabled = false;
		unlockedVehicleElementSprite.spriteId = unlockedVehicleElementSprite.GetSpriteIdByName( unlockedVehicleElementIconName );
		unlockedVehicleElementSprite.transform.localPosition = Vector3.up * (DisplayInfo.worldBorders.height*0.5f);
		unlockedVehicleElementSprite.renderer.enabled = true;
		unlockedVehicleElementSprite.scale = Vector3.one * 1.3f;
		unlockedVehicleElementSprite.transform.localScale = Vector3.one * 2f;
		
		Hashtable htScale = new Hashtable();
		htScale.Add("ignoretimescale", true);
		htScale.Add("time", 0.2f);
		htScale.Add("scale", Vector3.one*1f);
		htScale.Add("easetype", iTween.EaseType.linear);
		iTween.ScaleTo(unlockedVehicleElementSprite.gameObject, htScale);
		
		Hashtable htDelay = new Hashtable();
		htDelay.Add("ignoretimescale", true);
		htDelay.Add("amount", Vector3.zero);
		htDelay.Add("time", 1);
		htDelay.Add("oncomplete", "HideVehicleElement");
		iTween.MoveBy(gameObject, htDelay);
	}
	
	
	private void HideVehicleElement() {
		Hashtable ht = new Hashtable();
		ht.Add("ignoretimescale", true);
		ht.Add("amount", Vector3.up * (DisplayInfo.worldBorders.height*0.5f));
		ht.Add("time", 0.8f);
		ht.Add("easetype", iTween.EaseType.easeInBack);
		ht.Add("oncomplete", "CleanUpAndResumeGame");
		// The tween runs on the element sprite's object, but CleanUpAndResumeGame is on this
		// object, so the callback target must be set here.
		ht.Add("oncompletetarget", gameObject);
		iTween.MoveBy(unlockedVehicleElementSprite.gameObject, ht);
	}
	
	
	private void CleanUpAndResumeGame() {
		unlockedVehicleElementSprite.transform.localPosition = Vector3.zero;
		unlockedVehicleElementSprite.renderer.enabled = false;
		brickSprite.renderer.enabled = true;
		brickSprite.scale = Vector3.one * 0.5f;
		brickSprite.transform.localPosition = orgPosition;
		brickSprite.transform.localScale = Vector3.one ;
		// Undoes the freeze and mute from BeginUnlockAnimation; the fade to 0 removes the 0.3
		// dimming.
		Time.timeScale = 1;
		Utilities.GetAudioManager().MuteInUnlock(false);
		Hashtable ht = new Hashtable();
		ht.Add("amount", 0);
		ht.Add("time", 0.3f);
		ht.Add("ignoretimescale", true);
		iTween.CameraFadeTo(ht);
	}
}
