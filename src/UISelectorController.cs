/*
 * Shows a fixed, non-wrapping row with one item view per data entry inside a clipped scroll panel.
 * Init restarts a coroutine that waits out any running tween, hides the panel if it is up,
 * rebuilds the views for the new data and shows it again, so a repeated Init replaces the pending
 * one. Clicking an unlocked view while idle hides the panel and raises OnItemSelected with that
 * view's data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(UIPopInTweenController))]
public class UISelectorController : MonoBehaviour {
    [SerializeField]
    private UISelectorItemController selectorItemPrefab;
    [SerializeField]
    private UITexture backgroundTexture;
    [SerializeField]
    private Transform itemsParent;
    [SerializeField]
    private bool snapEnabled;
    [SerializeField]
    private UIAtlas itemAtlas;
    
    private ISelectorData[] selectorDataArray;
    private UISelectorItemController[] selectorItems;
    private UIPopInTweenController popInTweenController;

    public delegate void EventHandler(ISelectorData data);
    public event EventHandler OnItemSelected;
    
    /// <summary>
    /// Set whenever buttons are disabled, so clicks arriving after Hide are ignored until the next
    /// Show.
    /// </summary>
    private bool isClicked;

    public bool IsAnimating {
        get {
            return popInTweenController.IsAnimating;
        }
    }
    
    public bool IsReady {
        get {
            return popInTweenController.IsOnScreen && !popInTweenController.IsAnimating;
        }
    }

    void Awake() {
        popInTweenController = GetComponent<UIPopInTweenController>();
    }

    public void Init(ISelectorData[] selectorDataArray) {
        this.selectorDataArray = selectorDataArray;

        StopCoroutine("CoInit");
        StartCoroutine("CoInit");
    }

    private void Show() {
        ToggleButtons(true);
        popInTweenController.Show();
    }

    public void Hide() {
        ToggleButtons(false);
        popInTweenController.Hide();
    }

    private IEnumerator CoInit() {
        // The first wait lets a running show or hide finish, the second waits for the hide started
        // here, so items are never rebuilt while visible.
        while(popInTweenController.IsAnimating) {
            yield return null;
        }

        if(popInTweenController.IsOnScreen) {
            popInTweenController.Hide();
        }

        while(popInTweenController.IsAnimating) {
            yield return null;
        }

        UIScrollView view = itemsParent.GetComponent<UIScrollView>();
        CleanUpItems();
        view.ResetPosition();
        CreateItems(selectorDataArray);

        Show();
    }

    private void ToggleButtons(bool toggleBool) {
        Collider[] colliders = GetComponentsInChildren<Collider>(true);
        for(int i = 0; i < colliders.Length; ++i) {
            colliders[i].enabled = toggleBool;
        }
        isClicked = !toggleBool;
    }
    
    private void CleanUpItems() {
        if(selectorItems != null) {
            for(int i = 0; i < selectorItems.Length; ++i) {
                selectorItems[i].OnClickSelectorItem -= OnClickItem;

                Destroy(selectorItems[i].gameObject);
            }
            selectorItems = null;
        }
    }
    private void CreateItems(ISelectorData[] selectorDataArray) {
        UIPanel panel = itemsParent.GetComponent<UIPanel>();
        panel.clipOffset = Vector2.zero;
        // Items start at the left edge of the background, each centred in its slot: background
        // scale 800 and Width 100 put the first centre at -350 and the next at -250.
        float xOrigin = backgroundTexture.transform.localScale.x * -0.5f;

        selectorItems = new UISelectorItemController[selectorDataArray.Length];
        for(int i = 0; i < selectorDataArray.Length; ++i) {
            UISelectorItemController selectorItem = Instantiate(selectorItemPrefab) as UISelectorItemController;
            selectorItem.transform.parent = itemsParent;
            selectorItem.transform.localScale = Vector3.one;
            selectorItem.transform.localPosition = Vector3.right * (xOrigin + selectorItem.Width * 0.5f);
            selectorItem.Init(selectorDataArray[i],itemAtlas);
            selectorItem.OnClickSelectorItem += OnClickItem;
            xOrigin += selectorItem.Width;


            selectorItems[i] = selectorItem;
        }

        Vector3 originalLocalPosition = itemsParent.localPosition;
        // The panel origin goes half a view width left and the clip centre half a view width right
        // of that origin, so with an unscaled itemsParent the visible window is centred on x zero
        // of its parent.
        itemsParent.localPosition = new Vector3(-0.5f * panel.GetViewSize().x, originalLocalPosition.y, originalLocalPosition.z);

        Vector4 baseClipRegion = panel.baseClipRegion;
        baseClipRegion.x = 0.5f * panel.GetViewSize().x;
        panel.baseClipRegion = baseClipRegion;
    }

    private void OnClickItem(UISelectorItemController item) {
        // Ignored while hidden or animating and for locked items; Hide sets isClicked, so only the
        // first valid click raises OnItemSelected.
        if(isClicked || popInTweenController.IsAnimating) return;

        if(!item.Data.IsUnlocked) return;

        Hide();
        OnItemSelected(item.Data);
    }
}
