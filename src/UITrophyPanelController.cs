/*
 * Drives the trophy screen around a fade: Show fades to black, initialises the trophy scene, and
 * either builds a trophy set beforehand through SetTrophyToShow or, with none set, opens the
 * trophy selector and home button once the fade back finishes. Choosing a trophy starts the
 * builder and an analytics event; OnTrophyBuild ends that event and returns to the main panel for
 * a preset trophy or reopens the selector otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITrophyPanelController : UIPanelController {

    private static UITrophyPanelController instance;
    public static UITrophyPanelController Instance {
        get {
            return instance;
        }
    }
    [SerializeField]
    private UISelectorController selectorController;
    [SerializeField]
    private UITrophyPartPickerController pickerController;
    public UITrophyPartPickerController PickerController {
        get {
            return pickerController;
        }
    }
    
    [SerializeField]
    private GameObject btnHome;

    private NewTrophyData trophyToShow = null;

    void Awake() {
        instance = this;
        // Subscribed once in Awake, so the selector must already be assigned when the object
        // wakes.
        selectorController.OnItemSelected += OnItemSelected;
    }

    void OnDestroy() {
        if(this.Equals(instance)) instance = null;
    }

    public override void Init() {
    }

    //VISUAL METHODS

    public void PressBtn(GameObject btn) {
        if(btn == btnHome) {
            UIManager.ChangePanel(UIMainPanelController.Instance);
        }
    }

    public override IEnumerator Show() {
        UIColorOverlayController.Instance.Fade(Color.black, 0.4f);
        // Waits out the fade so the scene is set up while the screen is black.
        yield return new WaitForSeconds(0.4f);

        TrophySceneController.Instance.Init();
        
        if(trophyToShow != null) {
            TrophyBuilderController.Instance.Init(trophyToShow);
        }

        UIColorOverlayController.Instance.Fade(Color.clear, 0.4f);

        if(trophyToShow == null) {
            yield return new WaitForSeconds(0.4f);
            selectorController.Init(NewTrophyDataManager.Instance.Trophies);
            btnHome.GetComponent<UIPopInTweenController>().Show();
        }
    }

    public override IEnumerator Hide() {
        // Cleared first so a later Show without SetTrophyToShow opens the selector.
        trophyToShow = null;
        selectorController.Hide();
        btnHome.GetComponent<UIPopInTweenController>().Hide();
        // This wait lets the selector and button tween out before the fade to black; scene
        // teardown then happens while black.
        yield return new WaitForSeconds(0.4f);
        UIColorOverlayController.Instance.Fade(Color.black, 0.4f);
        yield return new WaitForSeconds(0.4f);
        TrophySceneController.Instance.Disable();
        TrophyBuilderController.Instance.CleanUp();
    }

    public void SetTrophyToShow(NewTrophyData trophyToShow) {
        this.trophyToShow = trophyToShow;
    }

    public void OnTrophyBuild() {
        FlurryController.Instance.StopTrophyBuilding(true);
        
        if(trophyToShow != null) {
            UIManager.ChangePanel(UIMainPanelController.Instance);
        } else {
            selectorController.Init(NewTrophyDataManager.Instance.Trophies);
        }

        trophyToShow = null;
    }

    private void OnItemSelected(ISelectorData data) {
        TrophyBuilderController.Instance.Init((NewTrophyData)data);
        
        Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
        flurryParameters.Add(LEGOFlurryEventNames.TROPHY, ((NewTrophyData)data).ID);
        FlurryController.Instance.StartTrophyBuilding(flurryParameters,true);
    }
}
