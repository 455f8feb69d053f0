/*
 * Displays one selectable entry as an icon over a background sprite and forwards NGUI click and
 * press messages to its listeners. Init can run again on the same view, as the wrapping carousel
 * does, so every visual setting is reapplied each time.
 */
using UnityEngine;

[RequireComponent(typeof(UIDragScrollView),typeof(BoxCollider))]
public class UISelectorItemController : MonoBehaviour {
    
    public delegate void EventHandler(UISelectorItemController item);
    public event EventHandler OnClickSelectorItem;
    public event EventHandler OnReleaseSelectorItem;
    
    [SerializeField]
    private UISprite backgroundSprite;
    [SerializeField]
    private UISprite iconSprite;
    
    private ISelectorData data;
    protected int index;
    
    public int Index {
        get {
            return index;
        }
        set {
            index = value;
        }
    }
    
    public ISelectorData Data {
        get {
            return data;
        }
    }

    public float Width {
        get {
            // The background sprite's x scale serves as the width the layouts step by.
            return backgroundSprite.transform.localScale.x;
        }
    }
    
    public void Init(ISelectorData data, UIAtlas iconAtlas) {
        this.data = data;
        if(iconAtlas != null && iconSprite.atlas != iconAtlas) {
            iconSprite.atlas = iconAtlas;
        }
        
        //Set their icon
        iconSprite.spriteName = data.IconName;
        // MakePixelPerfect resets the icon to native size before the scale is applied, so repeated
        // Init calls do not compound IconScale.
        iconSprite.MakePixelPerfect();
        iconSprite.transform.localScale = iconSprite.transform.localScale * data.IconScale;
        
        //MiniFigurePartData disables the background
        if(!data.IsUnlocked) {
            iconSprite.color = new Color(0f, 0f, 0f, 0.3f);
            backgroundSprite.spriteName = "selectoritembackground_disabled";
        } else {
            iconSprite.color = Color.white;
            backgroundSprite.spriteName = "selectoritembackground";
        }
        if(data is MiniFigurePartData) backgroundSprite.enabled = false;
        else backgroundSprite.enabled = true;
    }

    private void OnClick() {
        SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Pop);
        

        // Listeners are notified before the selected background is set, and locked items keep
        // their disabled background.
        OnClickSelectorItem(this);
        
        
        if(!data.IsUnlocked) return;
        
        backgroundSprite.spriteName = "selectoritembackground_selected";
    }
    
    private void OnPress(bool press) {
        if(press == false) {
            if(OnReleaseSelectorItem != null) OnReleaseSelectorItem(this);
        }
        

        // Locked items keep their disabled background through presses.
        if(data.IsUnlocked) backgroundSprite.spriteName = press ? "selectoritembackground_selected" : "selectoritembackground";
        
    }
}
