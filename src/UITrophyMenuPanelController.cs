/*
 * Runs the trophy menu panel. Init subscribes to the item picker and the trophy builder and checks
 * for a newly unlocked trophy, and CleanUp removes those subscriptions. With no new trophy, Show
 * lists every trophy in the picker, and picking one passes its prefab to
 * LegacyTrophyBuilderController. With a new trophy, the present is hidden and that trophy goes
 * straight to the builder; once it completes, the panel returns to the main menu after two
 * seconds. Show and Hide run as coroutines that set isDone when finished.
 */
using UnityEngine;
using System.Collections;

public class UITrophyMenuPanelController : UILegacyPanelController 
{
	private static UITrophyMenuPanelController instance;
	public static UITrophyMenuPanelController Instance
	{
		get
		{
			return instance;
		}
	}
	
	public UIItemPickerElementController itemPrefab;
	public UIItemPickerController itemPickerController;
	public UIImageButton btnHome;
	
    private GameObject trophyJustUnlocked;
	
	private void Awake()
	{
		instance = this;
	}
	
	private void OnDestroy()
	{
		if(this.Equals(instance))
		{
			instance = null;
		}
	}
    
    public override void Init()
    {
        FlurryController.Instance.TapTrophyBtn (false);
		itemPickerController.OnItemPicked += OnItemPicked;
		LegacyTrophyBuilderController.Instance.OnTrophyComplete += OnTrophyComplete;
        // Must be read here, before Show, because CoShow chooses its branch from this value.
        trophyJustUnlocked = TrophyDataManager.Instance.GetUnlockedTrophy();
		if(trophyJustUnlocked != null)
		{			
            OpenPresentScript.Instance.ShowPresent();
		}
    }
    
    public override void CleanUp()
    {
		itemPickerController.OnItemPicked -= OnItemPicked;
		LegacyTrophyBuilderController.Instance.OnTrophyComplete -= OnTrophyComplete;
    }
    
    public override void Show()
    {
        StartCoroutine(CoShow());
    }
    
    public override void Hide()
    {
        StartCoroutine(CoHide());
    }
	
    private IEnumerator CoShow()
    {
        if(trophyJustUnlocked == null)
        {
            ShowItemPicker();
			UITweenMoveController.StaticMoveIn(btnHome.gameObject);
        }
        else
        {
			// Pauses 0.2 s, hides the present, then pauses 0.15 s before passing the unlocked
			// trophy to the builder.
			yield return new WaitForSeconds(0.2f);
            OpenPresentScript.Instance.HidePresent();
			yield return new WaitForSeconds(0.15f);
            LegacyTrophyBuilderController.Instance.Init(trophyJustUnlocked);

        }
		yield return new WaitForSeconds(0.4f);
        isDone = true;
    }
    
    private IEnumerator CoHide()
    {
	    UITweenMoveController.StaticMoveOut(itemPickerController.gameObject);
		UITweenMoveController.StaticMoveOut(btnHome.gameObject);
		LegacyTrophyBuilderController.Instance.CleanUp();
        yield return new WaitForSeconds(0.4f);
		// Hide takes at least 0.4 s and then keeps waiting until the builder reports it is done.
		while(!LegacyTrophyBuilderController.Instance.IsDone)
		{
			yield return null;
		}
        isDone = true;
    }
	
	private void ShowItemPicker()
	{
		TrophyData[] allTrophyData = TrophyDataManager.Instance.trophyData;
		// Creates one picker element per trophy, in data order. Locked trophies differ only in
		// using a fixed placeholder icon and passing false as the fifth argument.
		UIItemPickerElementController[] elementsToShow = new UIItemPickerElementController[allTrophyData.Length];
		for(int i=0;i<elementsToShow.Length;i++)
		{		
			elementsToShow[i] = Instantiate(itemPrefab) as UIItemPickerElementController;
			if(allTrophyData[i].IsUnlocked)
			{					
				elementsToShow[i].Init(allTrophyData[i].TrophyID, allTrophyData[i].IconName, 200, true, true, false);
			}
			else
			{
				elementsToShow[i].Init(allTrophyData[i].TrophyID, "Sgui_pointreward_empty", 200, true, false, false);
			}
		}
		itemPickerController.Show(elementsToShow);
	}
	
    private void OnItemPicked (UIItemPickerElementController item)
    {
		GameObject trophy = TrophyDataManager.Instance.GetTrophyPrefab(item.ItemID);
		LegacyTrophyBuilderController.Instance.Init(trophy);	
    }
    
    private void OnTrophyComplete()
    {
        if(trophyJustUnlocked != null)
        {
            // Clearing the field makes any later completion on this panel show the picker again
            // instead of leaving.
            Invoke("GotoMainMenu", 2);
            trophyJustUnlocked = null;
        }
        else
        {
			ShowItemPicker();
			UITweenMoveController.StaticMoveIn(btnHome.gameObject);
        }
    }
    
    private void GotoMainMenu()
    {
        UILegacyManager.ChangePanel(UIMainMenuPanelController.Instance);
    }
}
