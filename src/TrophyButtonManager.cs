/*
 * Builds and runs a sideways-scrolling row of trophy buttons plus a home button. Show makes one
 * button per icon name, brings the bar to the position recorded in Awake and turns input on.
 * Update then reads up to 11 fingers each frame, scrolls the row by their sideways movement and
 * turns a short press and release on one button into a call to the TrophyMenuController given to
 * Init. Init and Hide move the bar to the same parked height; Remove destroys the buttons and
 * turns input off. Init must run before any tap, since taps go to that controller.
 */
using UnityEngine;
using System.Collections;

public class TrophyButtonManager : MonoBehaviour
{
    private const int maxFingers = 11;

    public GameObject trophyButtonPrefab;
    public GameObject trophyButtonContainer;
    public float buttonLeftMargin = 0.0f;
    public float buttonMargin = 0.0f;
    public GameObject buttonHome;
    
    public string lockedTrophySpriteIconName;
    public string activeHomeIconName;
    
    private TrophyButtonController[] trophieButtons;
    private Transform thisTransform;
    
    private TrophyMenuController trophyMenuController;
    
    /// <summary>
    /// Bit mask of the GUI layer, used by TouchToRowIndex for button raycasts.
    /// </summary>
    private int vehiclePartButtonLayer;
    
    private Vector3 onScreenPosition;
    private bool isActivated = false;
    private bool isChoosing = false;
    
    private GameObject[] touchedGameObjects = new GameObject[maxFingers];
    private bool isTapped = false;
    
    private tk2dSprite homeButtonSprite;
    private int passiveHomeButtonSpriteID;
    
    /// <summary>
    /// How far, in world units, the row is wider than the visible area; 0 when it fits, which
    /// leaves nothing to scroll.
    /// </summary>
    private float scrollWindowWidth = 0.0f;
    
    /// <summary>
    /// Only x is used: screen pixels summed from touch deltas, from 0 (row at its start) down to
    /// minus the hidden width in pixels.
    /// </summary>
    private Vector2 scrollPosition = new Vector2(0, 0);
    
    /// <summary>
    /// Each finger's total sideways travel since its touch began; a release counts as a tap only
    /// under 20 pixels.
    /// </summary>
    private float[] touchMoveDist = new float[maxFingers];
    
    private Vector3 moveFrom;
    private Vector3 moveTo;
    
    public void Init(TrophyMenuController trophyMenuController)
    {
        isChoosing = false;
        isActivated = false;
        this.trophyMenuController = trophyMenuController;
        
        thisTransform.localPosition = Vector3.up * (DisplayInfo.worldBorders.y - buttonMargin - 10);
    }
    
    public void ScrollToZero() {
        scrollPosition = Vector2.zero;
        
        UpdateScrollPosition();
    }
    
    public void Remove() {
        isActivated = false;
        
        if (trophieButtons == null) {
            return;
        }
        foreach (TrophyButtonController trophieButton in trophieButtons) {
            Destroy(trophieButton.gameObject);
        }
        
        // An empty array rather than null lets the loops in CancelPressDownIcons and
        // TouchToRowIndex still run after Remove.
        trophieButtons = new TrophyButtonController[0];
    }
    
    public void Show(string[] iconNames, bool instant) {
        SetIconAndButtonDelegates(iconNames);      
        
        if (!instant) {
            Move(thisTransform.localPosition, onScreenPosition);
        }
        else {
            thisTransform.localPosition = onScreenPosition;
        }
        
        isChoosing = true;
        
        // The container moves to the reset position only on the next Update, which calls
        // UpdateScrollPosition.
        scrollPosition = Vector2.zero;
    }

    public void Hide() {
        Move(thisTransform.localPosition, Vector3.up * (DisplayInfo.worldBorders.y - buttonMargin - 10));
    }
    
    public void PressTrophyButtonController(int buttonNumber) {
        trophyMenuController.ShowTrophy(buttonNumber);
    }
    
    private void Awake()
    {
        thisTransform = transform;
        vehiclePartButtonLayer = 1<<LayerMask.NameToLayer("GUI");
        
        // On iPad, the bar and home button are shifted before onScreenPosition is recorded, so
        // Show returns the bar to the shifted spot.
        if (Utilities.IsIpad()) {
            thisTransform.localPosition += Vector3.down * 2;
            buttonHome.transform.localPosition += Vector3.left * 1;
        }
        
        homeButtonSprite = buttonHome.GetComponent<tk2dSprite>();
        passiveHomeButtonSpriteID = homeButtonSprite.spriteId;
        
        onScreenPosition = thisTransform.localPosition;
    }
    
    private void SetIconAndButtonDelegates(string[] iconNames) {
        
        // The old row is destroyed first. One prefab copy is made per name, and an empty name
        // shows the locked icon.
        Remove();

        trophieButtons = new TrophyButtonController[iconNames.Length];
        for (int i = 0; i < trophieButtons.Length; i++)
        {
            GameObject trophieButton = (GameObject)Instantiate(trophyButtonPrefab);
            trophieButton.transform.parent = trophyButtonContainer.transform;
 
 
            // Buttons are 6 units apart from buttonLeftMargin; with a margin of 2, the third
            // button sits at x 14.
            trophieButton.transform.localPosition = Vector3.right * (buttonLeftMargin + i * 6);
            
            TrophyButtonController trophieButtonController = trophieButton.GetComponent<TrophyButtonController>();
            
            trophieButtons[i] = trophieButtonController;
        }
        
        for (int i = 0; i < trophieButtons.Length; i++)
        {
            TrophyButtonController trophyButtonController = trophieButtons[i];
            
            if (i < iconNames.Length) {
                
                trophyButtonController.gameObject.SetActive(true);
            
                if (iconNames[i] != string.Empty) {
                    trophyButtonController.iconSprite.spriteId = trophyButtonController.iconSprite.GetSpriteIdByName(iconNames[i]);
                }
                else {
                    trophyButtonController.iconSprite.spriteId = trophyButtonController.iconSprite.GetSpriteIdByName(lockedTrophySpriteIconName);
                }
            }
            else {
                trophyButtonController.iconSprite.spriteId = 0;
                
                trophyButtonController.gameObject.SetActive(false);
            }
            
            // For example, a margin of 2, 10 buttons and a 40-unit-wide view give max(0, 2 + 60 -
            // 40) = 22 units of scroll.
            scrollWindowWidth = Mathf.Max(0, buttonLeftMargin + trophieButtons.Length * 6 - DisplayInfo.worldBorders.width);
        }
        
        isActivated = true;
    }
    
    private void Update()
    {
        if (!isActivated) {
            return;
        }
        
        // A touch presses the button under it and drags the row; released on the same button
        // without moving far, it taps it, one tap a frame.
        isTapped = false;
        for (int i = 0; i < maxFingers; i++)
        {
            Touch? touch = GetTouch(i);
            if (touch == null) {
                continue;
            }
            if (touch.Value.phase == TouchPhase.Began) {
                touchMoveDist[i] = 0;
                touchedGameObjects[i] = TouchToRowIndex(touch.Value.position);
                if (touchedGameObjects[i] == buttonHome) {
                    homeButtonSprite.spriteId = homeButtonSprite.GetSpriteIdByName(activeHomeIconName);
                }
                else if (touchedGameObjects[i] != null) {
                    touchedGameObjects[i].GetComponent<TrophyButtonController>().SetAsActive();
                }
            }
            // Every touching finger adds its delta, so two fingers moving together scroll twice as
            // far.
            scrollPosition.x += touch.Value.deltaPosition.x;
            touchMoveDist[i] += Mathf.Abs(touch.Value.deltaPosition.x);
            if (touch.Value.phase == TouchPhase.Ended) {
                // Any release resets every pressed look, including those still held by other
                // fingers.
                CancelPressDownIcons();
                // A tap needs the release to land on the button that was pressed, with under 20
                // pixels of travel; isTapped limits taps to one per frame.
                if (!isTapped && touchMoveDist[i] < 20 && touchedGameObjects[i] != null && touchedGameObjects[i] == TouchToRowIndex(touch.Value.position)) {
                    isTapped = true;
                    if (touchedGameObjects[i] == buttonHome) {
                        trophyMenuController.GoBack();
                    }
                    else {
                        PressTrophyButtonController(GetButtonID(touchedGameObjects[i]));
                    }
                }
                touchedGameObjects[i] = null;
            }
        }
        
        UpdateScrollPosition();
    }
    
    
    private Touch? GetTouch(int fingerID) {
        Touch[] touches = Input.touches;
        foreach (Touch touch in touches) {
            if (touch.fingerId == fingerID) {
                return touch;
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Returns the button's index in trophieButtons, which matches its name's position in the array
    /// given to Show; 0 if not found.
    /// </summary>
    private int GetButtonID(GameObject trophyButton) {
        TrophyButtonController trophyButtonController = trophyButton.GetComponent<TrophyButtonController>();
        for (int i = 0; i < trophieButtons.Length; i++)
        {
            if (trophyButtonController == trophieButtons[i]) {
                return i;
            }
        }
        return 0;
    }
    
    private void UpdateScrollPosition()
    {
            // The lower bound converts scrollWindowWidth to pixels by Screen.width over the view
            // width: 22 units on a 40-unit, 1024-pixel view gives -563.2. The upper bound of 0
            // stops the row from moving right of its start.
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, -(scrollWindowWidth * (Screen.width / DisplayInfo.worldBorders.width)), 0);

            // Converts pixels back to world units, so -563.2 pixels puts the container at xMin -
            // 22.
            trophyButtonContainer.transform.localPosition = Vector3.right * (DisplayInfo.worldBorders.xMin + scrollPosition.x / Screen.width * DisplayInfo.worldBorders.width);
    }
    
    
    /// <summary>
    /// Returns the home button when hit. Otherwise it returns the hit collider's parent if that is
    /// a row button, else null, since a row button's collider sits on a child.
    /// </summary>
    private GameObject TouchToRowIndex(Vector2 touchPosition)
    {
        Ray ray = Camera.main.ScreenPointToRay(touchPosition);
        RaycastHit hit;
        if (Physics.Raycast(ray, out hit, float.MaxValue, vehiclePartButtonLayer)) {
            if (hit.collider.gameObject == buttonHome) {
                return hit.collider.gameObject;
            }
            
            GameObject gameObject = hit.collider.transform.parent.gameObject;

            for (int i = 0; i < trophieButtons.Length; i++)
            {
                if (gameObject == trophieButtons[i].gameObject) {
                    return gameObject;
                }
            }
        }
        return null;
    }    
    
    private void CancelPressDownIcons() {
        foreach (TrophyButtonController trophieButton in trophieButtons) {
            trophieButton.Reset();
        }
        
        homeButtonSprite.spriteId = passiveHomeButtonSpriteID;
    }
    
    private void Move(Vector3 fromPos, Vector3 toPos) {
        // Stopping by name works only because CoMove is started by its name as a string.
        StopCoroutine("CoMove");
        
        moveFrom = fromPos;
        moveTo = toPos;
        
        StartCoroutine("CoMove");
    }
    
    /// <summary>
    /// Lerps in steps of 0.08 (t = 0, 0.08, … 0.96, 13 steps), then snaps to moveTo; each step
    /// waits at least 0.01 seconds, so the duration depends on frame rate.
    /// </summary>
    private IEnumerator CoMove() {
        
        float moveTime = 0;
        while (moveTime < 1) {
            
            thisTransform.localPosition = Vector3.Lerp(moveFrom, moveTo, moveTime);
            
            moveTime += 0.08f;
            
            yield return new WaitForSeconds(0.01f);
        }
        
        thisTransform.localPosition = moveTo;
    }
}
