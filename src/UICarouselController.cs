/*
 * Builds a horizontally scrolling, endlessly wrapping strip of item views under itemsParent and
 * maps each view's Index onto the data array with a wrap-around modulo, so a short data array
 * repeats. Init destroys any old views, lays out enough new ones to span the fixed screen width,
 * and restarts a per-frame coroutine that moves any view scrolled past either edge to the opposite
 * end, renumbering and re-initialising it. Clicks and releases spring itemsParent toward a resting
 * offset, and the view nearest the centre is what the GetChosen methods report.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIPopInTweenController))]
public class UICarouselController : MonoBehaviour {
    
    /// <summary>
    /// Fixed width that the layout and the wrap bounds are computed from; it is not read from the
    /// actual screen.
    /// </summary>
    private const float screenWidth = 955f;
    [SerializeField]
    private UISelectorItemController selectorItemPrefab;
    [SerializeField]
    private UITexture backgroundTexture;
    [SerializeField]
    private Transform itemsParent;
    
    /// <summary>
    /// Views in creation order; after wrapping, array order no longer matches on-screen order, so
    /// position and Index are read per view.
    /// </summary>
    private UISelectorItemController[] selectorItems;
    private UIPopInTweenController popInTweenController;

    private ISelectorData[] selectorDataArray;
    private UIAtlas itemIconAtlas;

    public delegate void EventHandler(ISelectorData data);

    void Awake() {
        popInTweenController = GetComponent<UIPopInTweenController>();
    }
    
    public void Init(ISelectorData[] selectorDataArray, UIAtlas itemIconAtlas) {
        this.selectorDataArray = selectorDataArray;
        this.itemIconAtlas = itemIconAtlas;
        CleanUpItems();
        CreateItems();
    }
    
    public void Show() {
        ToggleButtons(true);
        popInTweenController.Show();
    }
    
    public void Hide() {
        ToggleButtons(false);
        popInTweenController.Hide();
    }
    
    /// <summary>
    /// Picks the view whose x, shifted by the scroll of itemsParent, is nearest zero; strict
    /// less-than keeps the earlier view on a tie.
    /// </summary>
    public ISelectorData GetChosenPartData() {
        float lowestDistance = float.MaxValue;
        UISelectorItemController lowestDistanceSelectorItem = null;
        for(int i=0;i<selectorItems.Length;++i) {
            float distance = Mathf.Abs(selectorItems[i].transform.localPosition.x + itemsParent.transform.localPosition.x);
            if(distance < lowestDistance) {
                lowestDistance = distance;
                lowestDistanceSelectorItem = selectorItems[i];
            }
        }
        return lowestDistanceSelectorItem.Data;
    }
    
    public UISelectorItemController GetChosenSelectorItem() {
        float lowestDistance = float.MaxValue;
        UISelectorItemController lowestDistanceSelectorItem = null;
        for(int i=0;i<selectorItems.Length;++i) {
            float distance = Mathf.Abs(selectorItems[i].transform.localPosition.x + itemsParent.transform.localPosition.x);
            if(distance < lowestDistance) {
                lowestDistance = distance;
                lowestDistanceSelectorItem = selectorItems[i];
            }
        }
        return lowestDistanceSelectorItem;
    }
    
    public void ScrollToUnlockedPart() {
        int i = GetChosenSelectorItem().Index;
        int steps = 0;
        // Walks forward through data indices, wrapping via GetSelectorData, until an unlocked
        // entry is found; the loop only ends if the data holds at least one unlocked entry.
        while(!GetSelectorData(i).IsUnlocked) {
            i++;
            steps++;
        }

        Vector3 position = itemsParent.transform.localPosition;
        // Moving itemsParent left by one Width per step brings the view steps places to the right
        // to the centre: chosen Index 3 locked and 4 unlocked gives steps 1 and a target one Width
        // left.
        position.x += -steps * selectorItemPrefab.Width;
        SpringPanel.Begin(itemsParent.gameObject, position, 8f);
    }
    
    private void ToggleButtons(bool toggleBool) {
        // The true argument includes inactive children, so colliders on currently hidden views are
        // switched too.
        Collider[] colliders = GetComponentsInChildren<Collider>(true);
        for(int i=0;i<colliders.Length;++i) {
            colliders[i].enabled = toggleBool;
        }
    }
    
    private void CleanUpItems() {
        if(selectorItems != null) {
            for(int i=0;i<selectorItems.Length;++i) {
                // Handlers are removed before each view is destroyed so no callback stays bound to
                // a destroyed view.
                selectorItems[i].OnClickSelectorItem -= OnClickItem;
                selectorItems[i].OnReleaseSelectorItem -= OnReleaseItem;
                Destroy(selectorItems[i].gameObject);
            }
            selectorItems = null;
        }
    }
    
    private void CreateItems() { 
        float halfScreenWidth = screenWidth * 0.5f;
        // With Width 100: half screen 477.5, this bound 577.5, start -577.5 - 77.5 = -655, so the
        // loop places 13 views centred from -605 to 595.
        float halfItemWidth =  selectorItemPrefab.Width + halfScreenWidth;
        float start = -halfItemWidth - halfScreenWidth % selectorItemPrefab.Width;
        List<UISelectorItemController> tempSelectorItems = new List<UISelectorItemController>();
            
        while (start < halfItemWidth) {
            UISelectorItemController selectorItem = Instantiate(selectorItemPrefab) as UISelectorItemController;
            selectorItem.transform.parent = itemsParent;
            selectorItem.transform.localScale = Vector3.one;
            selectorItem.transform.localPosition = Vector3.right * (start + selectorItem.Width * 0.5f);
            selectorItem.OnClickSelectorItem += OnClickItem;
            selectorItem.OnReleaseSelectorItem += OnReleaseItem;
            
            start += selectorItem.Width;
            
            
            tempSelectorItems.Add(selectorItem);
        }
        
        selectorItems = tempSelectorItems.ToArray();
        
        // Indices are centred on zero: 13 views get -6 to 6, and the lookup wraps negatives, so
        // Index -1 maps to the last data entry.
        int initialIndex = -Mathf.FloorToInt(selectorItems.Length / 2f);
        for(int i=0;i<selectorItems.Length;++i) {
            selectorItems[i].Index = initialIndex + i;
            selectorItems[i].Init(GetSelectorData(selectorItems[i].Index),itemIconAtlas);
        }
        
        // Runs for the lifetime of the component; calling Init again replaces the earlier loop.
        StopCoroutine("CoUpdateCarousel");
        StartCoroutine("CoUpdateCarousel");
    }
    
    private IEnumerator CoUpdateCarousel() {
        
        // Polls every frame, so any movement of itemsParent, from dragging or SpringPanel, is
        // picked up here.
        while(true) {
            float halfScreenWidth = screenWidth * 0.5f;
            // The bound is half the screen plus 1.5 Widths, e.g. 477.5 + 150 = 627.5 for Width
            // 100, so a view is moved only after passing the edge by a view and a half.
            float halfPrefabWidth = selectorItemPrefab.Width * 1.5f;                        
                        
            for(int i=0;i<selectorItems.Length;++i) {
                UISelectorItemController item = selectorItems[i];
                
                Vector3 lp = GetLocalPosition(item);
                
                if(lp.x < -halfScreenWidth - halfPrefabWidth) {
                    RearangeItem(item);
                } else if(lp.x>(halfScreenWidth + halfPrefabWidth)) {
                    RearangeItem(item);
                }
            }
            
            yield return null;
        }
    }
    
    private void OnClickItem(UISelectorItemController item) {
        Vector3 position = itemsParent.transform.localPosition;
        // Sets the target x to minus the view's local x, which centres it: itemsParent at 30 and
        // view at 200 give a target of -200.
        position.x += -(  itemsParent.transform.localPosition.x + item.transform.localPosition.x);
        SpringPanel.Begin(itemsParent.gameObject, position, 8f);
    }
    
    private void OnReleaseItem(UISelectorItemController item) {
        // Snaps the current scroll to the nearest multiple of Width: with Width 100, x -149 rounds
        // to -100, so views rest on the Width grid.
        float closest = Mathf.Round(itemsParent.localPosition.x / selectorItemPrefab.Width) * selectorItemPrefab.Width;
        
        Vector3 position = itemsParent.localPosition;
        position.x = closest;
        SpringPanel.Begin(itemsParent.gameObject, position,8f);
    }
    
    /// <summary>
    /// Excluding ignoreSelector keeps the view being moved from being compared against itself.
    /// </summary>
    private void GetLeftRightSelectorItems(out UISelectorItemController leftMost, out UISelectorItemController rightMost, UISelectorItemController ignoreSelector) {
        leftMost = null;
        rightMost = null;

        for(int i=0;i<selectorItems.Length;++i) {
            if(selectorItems[i] != ignoreSelector) {
                if(leftMost == null || GetLocalPosition(leftMost).x > GetLocalPosition(selectorItems[i]).x) {
                    leftMost = selectorItems[i];
                }
                
                if(rightMost == null || GetLocalPosition(rightMost).x < GetLocalPosition(selectorItems[i]).x) {
                    rightMost = selectorItems[i];
                }
            }
        }
    }
    
    private void RearangeItem(UISelectorItemController selectorItemController) {  
        Vector3 localPosition = GetLocalPosition(selectorItemController);
        
        // True when the view has passed the right edge; it is then placed left of the leftmost
        // view, otherwise right of the rightmost.
        bool leftSide = localPosition.x > 0f;
        
        UISelectorItemController leftMost;
        UISelectorItemController rightMost;
        GetLeftRightSelectorItems(out leftMost, out rightMost, selectorItemController);
        
        
        if(leftSide) {
            localPosition.x = leftMost.transform.localPosition.x - selectorItemPrefab.Width;
        } else {
            localPosition.x = rightMost.transform.localPosition.x + selectorItemPrefab.Width;
        }
        
        selectorItemController.transform.localPosition = localPosition;
        
        if(leftSide) {
            // Index continues the neighbour's sequence so data stays consecutive across the wrap:
            // leftmost Index -6 makes this view -7.
            selectorItemController.Index = leftMost.Index - 1;
        } else {
            selectorItemController.Index = rightMost.Index + 1;
        }
    
        selectorItemController.Init(GetSelectorData(selectorItemController.Index), itemIconAtlas);
    }
    
    private Vector3 GetLocalPosition(MonoBehaviour mb) {
        Vector3 localPosition = mb.transform.localPosition;
        localPosition.x += itemsParent.localPosition.x;
        return localPosition;
    }
    
    private ISelectorData GetSelectorData(int index) {
        return selectorDataArray[Mod(index, selectorDataArray.Length)];
    }
    
    private int Mod(int x, int m) {
        // Keeps the result in 0 to m-1 for negative x, where C# % stays negative: Mod(-1, 5) gives
        // (-1 + 5) % 5 = 4.
        return (x%m + m)%m;
    }
}
