/*
 * Builds and animates the HUD row of collectable coins and the lock icon beside it. The row is
 * created once, sized by the game's maximum coin count. Init shrinks every coin and the lock to
 * almost nothing, so Show can pop them in one by one, and LightUpCoin fills a single coin by
 * index. PlayUnlocked runs a timed sequence: it freezes the driver, hides the game panel's
 * buttons, opens the lock and reveals the unlocked part's icon, then slides the lock back into
 * place and restores the controls.
 */
using System;
using System.Collections;
using UnityEngine;

public class UILegacyCoinRowController : MonoBehaviour
{
	private static UILegacyCoinRowController instance;

	public UILegacyCoinController coinPrefab;
	public float xOffset;
	public Transform startCoinMarker;
	public UILockController lockController;

	private UILegacyCoinController[] coins;
	/// <summary>
	/// The lock's local position is captured in Start, before any animation moves it; the unlock
	/// outro returns the lock here.
	/// </summary>
	private Vector3 lockStartPosition;

	public static UILegacyCoinRowController Instance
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

	void Start()
	{
		lockStartPosition = lockController.transform.localPosition;
	}

	void OnDestroy()
	{
		if (this.Equals( instance ))
		{
			instance = null;
		}
	}

	public void Init()
	{
		// Coins persist across Init calls; only the first call creates them.
		if ( coins == null ) {
			CreateRow();
		}

		foreach ( UILegacyCoinController coin in coins ) {
			// Coins start almost invisible, and CoShow grows them back to full size.
			coin.transform.localScale = Vector3.one * 0.01f;
		}
		lockController.transform.localScale = Vector3.one * 0.01f;
	}

	public void Show()
	{
		// UILockController's Disable and Deactivate set the same sprite states, so both branches
		// leave the lock with no sprite shown.
		if ( VehiclePartLibrary.Instance.IsAllVehicleElementsUnlocked() ) {
			lockController.Disable();
		}
		else {
			lockController.Deactivate();
		}

		StartCoroutine(CoShow());
	}

	public void LightUpCoin(int coinNumber)
	{
		// Out-of-range indexes are logged and ignored. Coins must already exist through Init.
		if ( coinNumber < 0 || coinNumber >= coins.Length ) {
			Debug.LogError("Cannot light up coin: " + coinNumber);
			return;
		}

		coins[coinNumber].Activate();
	}

	public void PlayUnlocked(string unlockedElementIconName)
	{
		StartCoroutine(CoUnlockVehicleElement(unlockedElementIconName));
	}

	public void CleanUp()
	{
		if ( coins == null || coins.Length == 0 ) {
			return;
		}

		foreach ( UILegacyCoinController coin in coins ) {
			coin.Deactivate();
			coin.transform.localScale = Vector3.one * 0.01f;
		}
		lockController.transform.localScale = Vector3.one * 0.01f;
	}

	private void CreateRow()
	{
		int coinCount = GameStatsController.Instance.maxCoinsToCollect;
		coins = new UILegacyCoinController[coinCount];
		// The start marker is converted into the row's local space, and y is flattened to 0.
		Vector3 startPosition = transform.InverseTransformPoint(startCoinMarker.position);
		startPosition.y = 0;
		// Coins spread from the start x to its mirror across the row's centre, shortened by
		// xOffset, over coinCount - 1 gaps. For example, start x -300, xOffset 60 and 5 coins give
		// (600 - 60) / 4 = 135 per gap.
		float xGap = (Mathf.Abs(startPosition.x) * 2 - xOffset) / (coinCount - 1f);
		for ( int i = 0; i < coinCount; i++ ) {
			UILegacyCoinController currCoin = (UILegacyCoinController)Instantiate(coinPrefab);
			currCoin.transform.parent = transform;
			currCoin.transform.localPosition = startPosition + Vector3.right * xGap * i;
			// Even-indexed coins sit 40 units higher, which makes a zigzag.
			if ( i % 2 == 0 ) {
				currCoin.transform.localPosition += Vector3.up * 40f;
			}
			currCoin.transform.localScale = Vector3.one;
			coins[i] = currCoin;
		}
	}

	private IEnumerator CoShow()
	{
		for ( int i = 0; i < coins.Length; i++ ) {
			iTween.ScaleTo(coins[i].gameObject, iTween.Hash(
				"time", 0.2f,
				"scale", Vector3.one,
				"easetype", iTween.EaseType.easeOutBack));
			// A 0.02-second wait between coins staggers the pop-in.
			yield return new WaitForSeconds(0.02f);
		}

		// In the row the lock grows only to half size.
		iTween.ScaleTo(lockController.gameObject, iTween.Hash(
			"time", 0.2f,
			"scale", Vector3.one * 0.5f,
			"easetype", iTween.EaseType.easeOutBack));

		yield return null;
	}

	private IEnumerator CoUnlockVehicleElement(string unlockedElementIconName)
	{
		// Driving is frozen and the controls are hidden for the whole sequence; the last lines of
		// the coroutine undo each step in turn.
		VehicleDriverController.Instance.Freeze();
		Utilities.GetAudioManager().MuteInUnlock(true);
		UIGamePanelController.Instance.DisableButtons();
		UIGameFadeController.Instance.FadeOn();

		// intro
		yield return new WaitForSeconds(0.5f);
		lockController.Activate();
		UIGamePanelController.Instance.ShowLock();
		yield return new WaitForSeconds(1f);
		iTween.ScaleTo(lockController.gameObject, iTween.Hash(
			"time", 0.5f,
			"scale", Vector3.one,
			"easetype", iTween.EaseType.easeOutBack));
		// Without islocal, iTween moves to a world position, so the lock flies toward the world
		// origin.
		iTween.MoveTo(lockController.gameObject, iTween.Hash(
			"time", 0.5f,
			"position", Vector3.zero,
			"easetype", iTween.EaseType.easeOutExpo));
		yield return new WaitForSeconds(1f);

		// burst
		lockController.Unlock();
		lockController.transform.localScale = Vector3.one * 1.2f;
		iTween.ScaleTo(lockController.gameObject, iTween.Hash(
			"time", 0.3f,
			"scale", Vector3.one,
			"easetype", iTween.EaseType.easeOutExpo));
		Utilities.GetAudioManager().PlayUnlockSound();
		yield return new WaitForSeconds(1.5f);
		iTween.ScaleTo(lockController.gameObject, iTween.Hash(
			"time", 0.3f,
			"scale", Vector3.one * 1.2f,
			"easetype", iTween.EaseType.easeInExpo));
		yield return new WaitForSeconds(0.3f);
		yield return null;

		// spray
		lockController.SetVehicleElement(unlockedElementIconName);
		lockController.transform.localScale = Vector3.one * 2.5f;
		iTween.ScaleTo(lockController.gameObject, iTween.Hash(
			"time", 0.3f,
			"scale", Vector3.one * 2,
			"easetype", iTween.EaseType.easeInExpo));
		Utilities.GetAudioManager().PlayFanfareSound();

		yield return new WaitForSeconds(2f);

		// outro
		iTween.MoveTo(lockController.gameObject, iTween.Hash(
			"time", 0.5f,
			"position", Vector3.up * 3f,
			"easetype", iTween.EaseType.easeInExpo));
		yield return new WaitForSeconds(0.5f);
		yield return null;

		// The lock is reset to a small scale, 300 units below its row position and showing the
		// open sprite, then slides back up into place in local space.
		lockController.transform.localScale = Vector3.one * 0.4f;
		lockController.transform.localPosition = lockStartPosition + Vector3.down * 300f;
		lockController.Unlock();
		iTween.MoveTo(lockController.gameObject, iTween.Hash(
			"time", 0.5f,
			"position", lockStartPosition,
			"easetype", iTween.EaseType.easeOutExpo,
			"islocal", true));

		yield return new WaitForSeconds(0.5f);

		// ShowLock moves the game panel's lock object back in after DisableButtons hid it at the
		// start.
		UIGamePanelController.Instance.ShowButtons();
		UIGamePanelController.Instance.ShowLock();
		UIGameFadeController.Instance.FadeOff();
		Utilities.GetAudioManager().MuteInUnlock(false);
		VehicleDriverController.Instance.Unfreeze();
	}
}
