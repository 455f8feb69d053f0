/*
 * Counts coins collected toward unlocking one vehicle element. Each coin lights the next slot in
 * the coin row, and reaching maxCoinsToCollect unlocks an element once; later coins are ignored
 * until Init resets the count.
 */
using UnityEngine;

public class GameStatsController : MonoBehaviour
{
	private static GameStatsController instance;
	public static GameStatsController Instance
	{
		get { return instance; }
	}

	public int maxCoinsToCollect;

	private int coinsCollected;
	public int CoinsCollected { get { return coinsCollected; } }
	private bool isUnlocked = false;

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (this.Equals(instance))
		{
			instance = null;
		}
	}

	/// <summary>
	/// Example with maxCoinsToCollect 3: the third call lights slot 2 and unlocks, and a fourth
	/// call returns early because isUnlocked is set.
	/// </summary>
	public void CoinCollected()
	{
		if (isUnlocked)
			return;

		coinsCollected ++;
		UILegacyCoinRowController.Instance.LightUpCoin(coinsCollected - 1);

		if (coinsCollected >= maxCoinsToCollect)
		{
			UnlockVehicleElement();
		}
	}

	/// <summary>
	/// Resets only when the target was reached, so a partial count carries over.
	/// </summary>
	public void Init()
	{
		if (coinsCollected >= maxCoinsToCollect)
		{
			coinsCollected = 0;
			isUnlocked = false;
			UILegacyCoinRowController.Instance.CleanUp();
		}
	}

	private void UnlockVehicleElement()
	{
		isUnlocked = true;

		// When everything is already unlocked, isUnlocked still becomes true, so coins stop
		// counting but no unlock is played.
		if (!VehiclePartLibrary.Instance.IsAllVehicleElementsUnlocked())
		{
			string iconName = VehiclePartLibrary.Instance.UnlockVehicleElementAndReturnIconName();
			UILegacyCoinRowController.Instance.PlayUnlocked(iconName);
		}
	}
}
