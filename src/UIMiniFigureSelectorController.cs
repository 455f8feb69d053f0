/*
 * Runs the mini-figure part pickers: Init fills each carousel with the parts of the category at
 * the same index in selectorCategories, then shows all pop-in tweens after an optional delay.
 * Continue is refused while a tween animates or after a previous continue; if any carousel rests
 * on a locked part, every carousel scrolls to an unlocked one and another press is needed,
 * otherwise the panels hide and OnMiniFigureBuild receives one part per carousel in carousel
 * order.
 */
using UnityEngine;
using System.Collections;

public class UIMiniFigureSelectorController : MonoBehaviour {

    private static UIMiniFigureSelectorController instance;
    public static UIMiniFigureSelectorController Instance {
        get {
            return instance;
        }
    }
    [SerializeField]
    private UICarouselController[] selectors;
    [SerializeField]
    private MiniFigurePartCategoryData.MiniFigCategory[] selectorCategories;
    [SerializeField]
    private UIAtlas miniFigureIconAtlas;
    [SerializeField]
    private UIPopInTweenController[] tweenControllers = new UIPopInTweenController[0];
    public event EventHandler OnMiniFigureBuild;
    
    private bool hasContinued;
    public bool IsVisible {
        get {
            // Reads only the first tween controller, so tweenControllers needs at least one entry.
            return tweenControllers[0].IsOnScreen;
        }
    }
    public bool IsAnimating {
        get {
            return tweenControllers[0].IsAnimating; //we just look at the first one cause they should all animate at same time
        }
    }

    public delegate void EventHandler(MiniFigurePartData[] miniFigurePartDataArray);

    void Awake() {
        instance = this;
    }

    void OnDestroy() {
        if(this.Equals(instance)) instance = null;
    }

    public void Init(float startDelay = 0) {        
        for(int i=0;i<selectors.Length;++i) {
            selectors[i].Init(MiniFigurePartDataManager.Instance.GetParts(selectorCategories[i]), miniFigureIconAtlas);
        }
        
        // Started by name so Hide can cancel a delayed show that has not run yet.
        StartCoroutine("Show", startDelay);
        hasContinued = false;
    }
    
    private IEnumerator Show(float startDelay) {
        yield return new WaitForSeconds(startDelay);
        for(int i=0;i<tweenControllers.Length;++i) {
            tweenControllers[i].Show();
        }
    }

    public void Hide() {
        StopCoroutine("Show");
        hasContinued = true;

        for(int i=0;i<tweenControllers.Length;++i) {
            tweenControllers[i].Hide();
        }
    }

    public void OnPressContinue() {
        if(hasContinued || IsAnimating) return;
        
        if(!IsSelectorsValid()) {
            // Carousels already on an unlocked part get zero steps and settle where they are; the
            // player must press again once they land.
            SetSelectorsOnAValidPosition();
            return;
        }
    
        for(int i=0;i<tweenControllers.Length;++i) {
            tweenControllers[i].Hide();
        }
        
        OnMiniFigureBuild(GetChosenParts());
        hasContinued=true;
    }
   
    private MiniFigurePartData[] GetChosenParts() {
        MiniFigurePartData[] parts = new MiniFigurePartData[selectors.Length];
        for(int i=0;i<selectors.Length;++i) {
            // The cast requires each carousel's data to be MiniFigurePartData.
            parts[i] = (MiniFigurePartData)selectors[i].GetChosenPartData();
        }
        return parts;
    }
    
    private bool IsSelectorsValid() {
        for(int i=0;i<selectors.Length;++i) {
            if(!((MiniFigurePartData)selectors[i].GetChosenPartData()).IsUnlocked) {
                return false;
            }
        }
        
        return true;
    }
    
    private void SetSelectorsOnAValidPosition() {
        for(int i=0;i<selectors.Length;++i) {
            selectors[i].ScrollToUnlockedPart();
        }
    }
}
