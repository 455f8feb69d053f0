/*
 * Every flashRate seconds from Start, swaps a child tk2dSprite between its starting sprite and the
 * sprite named brightSpriteName.
 */
using UnityEngine;

public class FlashingSpriteController : MonoBehaviour {
	public string brightSpriteName;
	public float flashRate;
	
	tk2dSprite sprite;
	int orgSpriteID;
	
	bool isFlashOn;
	
	
	public FlashingSpriteController() {
	}
		
	void Awake() {
		sprite = GetComponentInChildren<tk2dSprite>();
		orgSpriteID = sprite.spriteId;
		isFlashOn = false;
	}
	
	void Start() {
		InvokeRepeating("CoFlash", 0, flashRate);
	}
		
	void CoFlash() {
		// isFlashOn starts false, so the first call shows the bright sprite.
		sprite.spriteId = isFlashOn ? orgSpriteID : sprite.GetSpriteIdByName(brightSpriteName);
		
		isFlashOn = !isFlashOn;
	}
}
