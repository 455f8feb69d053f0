/*
 * Main menu panel. Show fades the color overlay to clear and then pops in the buttons and the
 * legacy entry. Hide pops them out. ButtonPress maps a pressed button to the panel UIManager
 * should switch to and reports the tap.
 */
using UnityEngine;
using System.Collections;

public class UIMainPanelController : UIPanelController
{
    private static UIMainPanelController instance;
    
    [SerializeField]
    private GameObject btnPlay;
    [SerializeField]
    private GameObject btnTrophy;
    [SerializeField]
    private GameObject btnSettings;
    
    [SerializeField]
    private UIPopInTweenController[] popInTweenControllers;
    [SerializeField]
    private UIPopInTweenController legacyPopIn;
    
    public static UIMainPanelController Instance
    {
        get { return instance; }
    }
    
    private void Awake()
    {
        instance = this;
    }
    
    private void OnDestroy()
    {
        if(Equals(instance))
        {
            instance = null;
        }
    }
    
    public override void Init()
    {
    }
    
    public override IEnumerator Show()
    {
        //Show color overlay
		UIColorOverlayController.Instance.Fade(Color.clear, 0.4f);
        
        // Waits out the 0.4 s fade before the buttons appear.
        yield return new WaitForSeconds(0.4f);
        
        for(int i=0; i<popInTweenControllers.Length; i++)
        {
            popInTweenControllers[i].Show();
        }
        
        legacyPopIn.Show();
    }
    
    public override IEnumerator Hide()
    {
        for(int i=0; i<popInTweenControllers.Length; i++)
        {
            popInTweenControllers[i].Hide();
        }
        
        legacyPopIn.Hide();
        
        // A caller yielding on Hide resumes 0.4 s after the pop-out starts.
        yield return new WaitForSeconds(0.4f);
    }
    
    public void ButtonPress(GameObject btn)
    {
        // Compared by object identity; an object that matches none of the three does nothing.
        if(btn == btnPlay)
        {
            UIManager.ChangePanel(UIVehicleBuilderPanelController.Instance);
            FlurryController.Instance.TapPlayBtn(true);
        }
        if(btn == btnTrophy)
        {
            UIManager.ChangePanel(UITrophyPanelController.Instance);
            FlurryController.Instance.TapTrophyBtn(true);
        }
        if(btn == btnSettings)
        {
            UIManager.ChangePanel(UISettingsPanelController.Instance);
            FlurryController.Instance.TapSettings(true);
        }
    }
}
