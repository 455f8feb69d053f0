/*
 * The in-game panel: Init starts the race systems, and its tweens pop the controls in and out.
 * Buttons and the other elements sit in two groups, so the bool overloads can show or hide the
 * buttons alone, as the unlock sequence does. The coroutine overrides move both groups and return
 * at once.
 */
using UnityEngine;
using System.Collections;

public class UIInGamePanelController : UIPanelController
{
    private static UIInGamePanelController instance;
    
    [SerializeField]
    private UIPopInTweenController[] buttonTweens = new UIPopInTweenController[0];
    [SerializeField]
    private UIPopInTweenController[] otherTweens = new UIPopInTweenController[0];
    
    public static UIInGamePanelController Instance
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
    
    /// <summary>
    /// The race starts: coin rows, the vehicle parts' control buttons, handling, the course's coins, music.
    /// </summary>
    public override void Init()
    {
        UICoinPanelController.Instance.Init();
        // Builds buttons for the parts now under the vehicle, so the vehicle must be assembled
        // before Init.
        UIControlPanelController.Instance.Init(VehicleController.Instance.GetComponentsInChildren<VehiclePartController>());
        VehicleHandlingController.Instance.Init();
        CoinSpawner.Instance.Init(VehicleController.Instance);
        MusicController.Instance.PlayMusic(MusicController.MusicID.InGame);
        FlurryController.Instance.StartDrivingScene(true);
    }
    
    public override IEnumerator Show()
    {
        for(int i=0; i<buttonTweens.Length; i++)
        {
            buttonTweens[i].Show();
        }
        
        for(int i=0; i<otherTweens.Length; i++)
        {
            otherTweens[i].Show();
        }
        
        // Returns at once; the pop tweens play on their own.
        yield break;
    }
    
    public override IEnumerator Hide()
    {
        for(int i=0; i<buttonTweens.Length; i++)
        {
            buttonTweens[i].Hide();
        }
        
        for(int i=0; i<otherTweens.Length; i++)
        {
            otherTweens[i].Hide();
        }
        
        yield break;
    }
    
    public void Show(bool buttonsOnly)
    {
        for(int i=0; i<buttonTweens.Length; i++)
        {
            buttonTweens[i].Show();
        }
        
        // Returning here leaves the other group in whatever state it was in.
        if(buttonsOnly)
        {
            return;
        }
        
        for(int i=0; i<otherTweens.Length; i++)
        {
            otherTweens[i].Show();
        }
    }
    
    public void Hide(bool buttonsOnly)
    {
        for(int i=0; i<buttonTweens.Length; i++)
        {
            buttonTweens[i].Hide();
        }
        
        if(buttonsOnly)
        {
            return;
        }
        
        for(int i=0; i<otherTweens.Length; i++)
        {
            otherTweens[i].Hide();
        }
    }
    
}
