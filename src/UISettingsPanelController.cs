/*
 * Settings panel. OnButtonPressed routes a pressed object to opening an external page, showing or
 * hiding the terms overlay, leaving, or unlocking all content. Leaving runs Hide, which pops the
 * panel out and after 0.4 s switches back to the main panel.
 */
using UnityEngine;
using System.Collections;

public class UISettingsPanelController : UIPanelController
{
	private static UISettingsPanelController instance;
	
	public GameObject btnCookies;
	public GameObject btnPrivacy;
	public GameObject btnTermsOfUse;
    public GameObject btnCloseTerms;
	public GameObject btnExit;
	public GameObject btnCheat;
	
	[SerializeField] private UIPopInTweenController termsTweener;
	
	[SerializeField] private UIPopInTweenController myTweener;
	
	public static UISettingsPanelController Instance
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
	
	public void OnButtonPressed(GameObject btn)
	{
		// An else-if chain, so the first field that matches wins.
		if(btn == btnCookies)
		{
			Application.OpenURL("http://company.example/go/7/cookie");
		}
		else if(btn == btnPrivacy)
		{
			Application.OpenURL("http://company.example/go/7/privacy");
		}
		else if(btn == btnTermsOfUse)
		{
			ShowTerms();
		}
        else if(btn == btnCloseTerms)
        {
            HideTerms();
        }
		else if(btn == btnExit)
		{
			// Hide itself changes the panel, so Exit returns to the main menu.
			StartCoroutine(Hide());
		}
        else if(btn == btnCheat)
        {
            DoCheat();
        }
	}
	
	private void ShowTerms()
	{
		termsTweener.Show();
	}
    
    private void HideTerms()
    {
        termsTweener.Hide();
    }
    
    public override IEnumerator Show()
    {
        myTweener.Show();
        yield return new WaitForSeconds(0.4f);
    }
    
    public override IEnumerator Hide()
    {
        myTweener.Hide();
        yield return new WaitForSeconds(0.4f);
        UIManager.ChangePanel(UIMainPanelController.Instance);
    }

    private void DoCheat()
    {
        ContentDataManager.Instance.UnlockEverything();
    }
}
