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
	
	
	public void Init() {
		brickSprite.spriteId = brickSprite.GetSpriteIdByName( emptyBrickSpriteName );
		brickSprite.scale = Vector3.one;
		brickSprite.transform.localScale = Vector3.one;
	}
	
	
	/// <summary>
	/// Unlocks through the library before the animation begins, so the icon name is ready when it
	/// is shown.
	/// </summary>
	public void StartUnlockAnimation() {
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
		orgPosition = transform.localPosition;
	}
	
	
	private void BeginUnlockAnimation() {
		// Pauses the game. Every tween here must ignore time scale, or it never finishes, and the
		// game stays frozen until CleanUpAndResumeGame runs.
		Time.timeScale = 0;
		Utilities.GetAudioManager().MuteInUnlock(true);
		Hashtable ht = new Hashtable();
		ht.Add("amount", 0.3f);
		ht.Add("time", 0.3f);
		ht.Add("ignoretimescale", true);
		iTween.CameraFadeTo(ht);
		brickSprite.spriteId = brickSprite.GetSpriteIdByName( filledBrickSpriteName );
		brickSprite.scale = Vector3.one * 0.5f;
		Hashtable ht2 = new Hashtable();
		ht2.Add("ignoretimescale", true);
		// Chains the steps through oncomplete method names on this object, so renaming a step
		// breaks the chain.
		ht2.Add("amount", Vector3.one * 0.4f);
		ht2.Add("time", 0.5f);
		ht2.Add("oncomplete", "MoveBrickToCenter");
		iTween.PunchScale(gameObject, ht2);
	}
	
	
	private void MoveBrickToCenter() {
		Hashtable ht = new Hashtable();
		ht.Add("ignoretimescale", true);
		// Moves to half the world height, one unit toward the camera so it draws in front.
		ht.Add("position", (Vector3.up * (DisplayInfo.worldBorders.height*0.5f)) + (Vector3.back));
		ht.Add("islocal", true);
		ht.Add("time", 0.4f);
		ht.Add("oncomplete", "DelayBounchBrick");
		iTween.MoveTo(gameObject, ht);
		Hashtable ht2 = new Hashtable();
		ht2.Add("ignoretimescale", true);
		ht2.Add("scale", Vector3.one * 2f);
		ht2.Add("time", 0.4f);
		iTween.ScaleTo(gameObject, ht2);
	}
	
	
	private void DelayBounchBrick() {
		Hashtable ht = new Hashtable();
		ht.Add("ignoretimescale", true);
		// A zero-amount MoveBy acts as a 1 s pause that still works at time scale 0.
		ht.Add("amount", Vector3.zero);
		ht.Add("time", 1);
		ht.Add("oncomplete", "BounchBrickOpen");
		iTween.MoveBy(gameObject, ht);
	}
	
	
	private void BounchBrickOpen() {
		Utilities.GetAudioManager().PlayUnlockSound();
		brickSprite.spriteId = brickSprite.GetSpriteIdByName( openBrickSpriteName );
		brickSprite.transform.localScale = Vector3.one * 2.5f;
		Hashtable ht2 = new Hashtable();
		ht2.Add("ignoretimescale", true);
		ht2.Add("time", 0.15f);
		ht2.Add("scale", Vector3.one * 2f);
		ht2.Add("easetype", iTween.EaseType.linear);
		iTween.ScaleTo(gameObject, ht2);
		Hashtable ht = new Hashtable();
		ht.Add("ignoretimescale", true);
		ht.Add("amount", Vector3.zero);
		ht.Add("time", 1.3f);
		ht.Add("oncomplete", "BounchBrickFadeOut");
		iTween.MoveBy(gameObject, ht);
	}
	
	
	private void BounchBrickFadeOut() {
		Hashtable ht2 = new Hashtable();
		ht2.Add("ignoretimescale", true);
		ht2.Add("time", 0.2f);
		ht2.Add("scale", Vector3.one * 3f);
		ht2.Add("easetype", iTween.EaseType.linear);
		ht2.Add("oncomplete", "ShowNewVehicleElement");
		iTween.ScaleTo(gameObject, ht2);
	}
	
	
	private void ShowNewVehicleElement() {
		Utilities.GetAudioManager().PlayFanfareSound();
		brickSprite.renderer.enabled = false;
		unlockedVehicleElementSprite.spriteId = unlockedVehicleElementSprite.GetSpriteIdByName( unlockedVehicleElementIconName );
		unlockedVehicleElementSprite.transform.localPosition = Vector3.up * (DisplayInfo.worldBorders.height*0.5f);
		unlockedVehicleElementSprite.renderer.enabled = true;
		unlockedVehicleElementSprite.scale = Vector3.one * 1.3f;
		unlockedVehicleElementSprite.transform.localScale = Vector3.one * 2f;
		
		Hashtable ht = new Hashtable();
		ht.Add("ignoretimescale", true);
		ht.Add("time", 0.2f);
		ht.Add("scale", Vector3.one*1f);
		ht.Add("easetype", iTween.EaseType.linear);
		iTween.ScaleTo(unlockedVehicleElementSprite.gameObject, ht);
		
		Hashtable ht2 = new Hashtable();
		ht2.Add("ignoretimescale", true);
		ht2.Add("amount", Vector3.zero);
		ht2.Add("time", 1);
		ht2.Add("oncomplete", "HideVehicleElement");
		iTween.MoveBy(gameObject, ht2);
	}
	
	
	private void HideVehicleElement() {
		Hashtable ht = new Hashtable();
		ht.Add("ignoretimescale", true);
		ht.Add("amount", Vector3.up * (DisplayInfo.worldBorders.height*0.5f));
		ht.Add("time", 0.8f);
		ht.Add("easetype", iTween.EaseType.easeInBack);
		ht.Add("oncomplete", "CleanUpAndResumeGame");
		// The tween runs on the sprite's object, but the callback lives on this object, so it
		// needs an explicit target.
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
		// Resumes the game and audio, and undoes the camera fade.
		Time.timeScale = 1;
		Utilities.GetAudioManager().MuteInUnlock(false);
		Hashtable ht = new Hashtable();
		ht.Add("amount", 0);
		ht.Add("time", 0.3f);
		ht.Add("ignoretimescale", true);
		iTween.CameraFadeTo(ht);
	}
}
