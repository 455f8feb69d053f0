using UnityEngine;

/// <summary>
/// This controls the active / passive states and icons for a vehicle element button.
/// </summary>
public class VehiclePartButtonController : MonoBehaviour {
	
	/// <summary>
	/// The icon sprite.
	/// </summary>
	public tk2dSprite iconSprite;
	
	/// <summary>
	/// The button sprite.
	/// </summary>
	public tk2dSprite buttonSprite;
	
	/// <summary>
	/// The name of the active sprite.
	/// </summary>
	public string activeSpriteName;
	
	/// <summary>
	/// The passive sprite identifier.
	/// </summary>
	private int passiveSpriteID;
	
	
	/// <summary>
	/// Sets as the active state on this button.
	/// </summary>
	public void SetAsActive() {
		buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(activeSpriteName);
	}
	
	
	/// <summary>
	/// Resets to the passive sprite.
	/// </summary>
	public void Reset() {
		buttonSprite.spriteId = passiveSpriteID;
	}
	
	
	/// <summary>
	/// The sprite set in the prefab becomes the passive state that Reset restores.
	/// </summary>
	void Awake () {
		passiveSpriteID = buttonSprite.spriteId;
	}
}
