/*
 * Main menu panel whose show and hide tweens move the play button, trophy button and logo
 * together, setting isDone after 0.3 seconds. A static Instance is set in Awake and cleared in
 * OnDestroy only when it still refers to this object.
 */
using UnityEngine;

public class UIMainMenuPanelController : UILegacyPanelController
{
	private static UIMainMenuPanelController instance;

	public UIImageButton btnPlay;
	public UIImageButton btnTrophy;
	public UIButton btnReset;
	public GameObject btnHideSettings;
	public GameObject logo;
	public GameObject settingPanel;

	public static UIMainMenuPanelController Instance
	{
		get
		{
			return instance;
		}
	}

	void Awake()
	{
		instance = this;
	}
	
	void OnDestroy()
	{
		// Clearing only the matching instance stops an older panel's destruction from undoing a
		// newer panel's Awake.
		if (this.Equals( instance ))
		{
			instance = null;
		}
	}
	

	public override void Init()
	{
	}

	public override void CleanUp()
	{
	}

	public override void Show()
	{
		StartCoroutine(CoShow());
	}

	public override void Hide()
	{
		StartCoroutine(CoHide());
	}

	private System.Collections.IEnumerator CoShow()
	{
		UITweenMoveController.StaticMoveIn(btnPlay.gameObject);
		UITweenMoveController.StaticMoveIn(btnTrophy.gameObject);
		UITweenMoveController.StaticMoveIn(logo);

		yield return new WaitForSeconds(0.3f);

		isDone = true;
	}

	private System.Collections.IEnumerator CoHide()
	{
		UITweenMoveController.StaticMoveOut(btnPlay.gameObject);
		UITweenMoveController.StaticMoveOut(btnTrophy.gameObject);
		UITweenMoveController.StaticMoveOut(logo);

		yield return new WaitForSeconds(0.3f);

		isDone = true;
	}

	void OnAlertHide(string btnClicked)
	{
	}
}
