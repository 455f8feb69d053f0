/*
 * Switches a button's sprite between the ID it had at Awake and the sprite named activeSpriteName,
 * giving a pressed and a resting look.
 */
using UnityEngine;

public class TrophyButtonController : MonoBehaviour
{
    public tk2dSprite iconSprite;
    public tk2dSprite buttonSprite;
    
    public string activeSpriteName;
    private int passiveSpriteID;
    
    public void SetAsActive() {
        buttonSprite.spriteId = buttonSprite.GetSpriteIdByName(activeSpriteName);;
    }

    public void Reset() {
        buttonSprite.spriteId = passiveSpriteID;
    }
    
    private void Awake() {
        passiveSpriteID = buttonSprite.spriteId;
    }
}
