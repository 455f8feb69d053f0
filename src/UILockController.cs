/*
 * Switches the lock icon among its sprite states, with at most one sprite enabled: locked,
 * unlocked, the unlocked part's icon, or none. Deactivate and Disable both turn every sprite off,
 * and no method here enables spriteInactive. Start calls Deactivate, so the lock begins hidden.
 */
using UnityEngine;

public class UILockController : MonoBehaviour
{
	public UISprite spriteLocked;
	public UISprite spriteUnlocked;
	public UISprite spriteInactive;
	public UISprite spriteVehicleElement;

	void Start()
	{
		Deactivate();
	}

	public void Activate()
	{
		spriteLocked.enabled = true;
		spriteUnlocked.enabled = false;
		spriteInactive.enabled = false;
		spriteVehicleElement.enabled = false;
	}

	public void Deactivate()
	{
		spriteLocked.enabled = false;
		spriteUnlocked.enabled = false;
		spriteInactive.enabled = false;
		spriteVehicleElement.enabled = false;
	}

	public void Unlock()
	{
		spriteLocked.enabled = false;
		spriteUnlocked.enabled = true;
		spriteInactive.enabled = false;
		spriteVehicleElement.enabled = false;
	}

	public void SetVehicleElement(string partID)
	{
		// The icon name is used directly as the sprite name, and the sprite is resized to its
		// native pixel size.
		spriteVehicleElement.spriteName = partID;
		spriteVehicleElement.MakePixelPerfect();
		spriteLocked.enabled = false;
		spriteUnlocked.enabled = false;
		spriteInactive.enabled = false;
		spriteVehicleElement.enabled = true;
	}

	public void Disable()
	{
		spriteLocked.enabled = false;
		spriteUnlocked.enabled = false;
		spriteInactive.enabled = false;
		spriteVehicleElement.enabled = false;
	}
}
