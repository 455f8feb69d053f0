/*
 * Shows a row of small coin sprites that light up one by one as coins are collected; when the row
 * is full, the coin brick's unlock animation starts and counting stops. The row and the brick's
 * renderer are set up only while some vehicle element is still locked.
 */
using UnityEngine;

public class LegoCoinRowController : MonoBehaviour {
	
    public GameObject smallLegoCoinPrefab;
	public int coinsInRow;
	public float coinMargin;
	public float leftRightMargin;
	public float xOffset;
	public float secondCoinOffset;
	
	public string offCoinSpriteName;
	public string onCoinSpriteName;
	public string offPresentSpriteName;
	public string onPresentSpriteName;
	
	private bool isActivated;
	
	private tk2dSprite[] smallCoinSprites = new tk2dSprite[0];

	private int numOfCoinsOn;

	private LegoCoinBrickController legoCoinBrickController;
	private VehiclePartLibrary vehiclePartLibrary;

	public int CoinsCollected
	{
		get { return numOfCoinsOn; }
	}
	
	public void Init()
	{
		if (vehiclePartLibrary.IsAllVehicleElementsUnlocked()) return;
		
		legoCoinBrickController.renderer.enabled = true;
		legoCoinBrickController.Init();
		
		isActivated = true;
		CreateRow();
		
		numOfCoinsOn = 0;
		UpdateCoins();
	}
	
    public void Remove()
    {
		isActivated = false;
		legoCoinBrickController.renderer.enabled = false;
		
		foreach (tk2dSprite sprite in smallCoinSprites)
			if (sprite) Destroy(sprite.gameObject);
    }
	
	public void IncreaseCoins()
	{
		if (!isActivated) return;
		
		// Counting is capped at coinsInRow; for example, with 5 coins the fifth call lights the
		// last sprite, deactivates the row and starts the unlock animation once.
		if (numOfCoinsOn < coinsInRow)
		{
			numOfCoinsOn++;
			UpdateCoins();
			
			if (numOfCoinsOn == coinsInRow)
			{
				isActivated = false;
				legoCoinBrickController.StartUnlockAnimation();
			}
		}
	}

	void Awake()
	{
		isActivated = false;
		legoCoinBrickController = FindObjectOfType(typeof(LegoCoinBrickController)) as LegoCoinBrickController;
		vehiclePartLibrary = FindObjectOfType(typeof(VehiclePartLibrary)) as VehiclePartLibrary;
	}
	
	private void CreateRow()
	{
		smallCoinSprites = new tk2dSprite[coinsInRow];
		
		float x0 = DisplayInfo.worldBorders.x + leftRightMargin + xOffset;
		// The spacing spreads the coins so that the first and last sit leftRightMargin inside the
		// screen borders, shifted by xOffset. Example: border x -10, width 20, margin 2 and 5
		// coins give dx 4 and x positions -8, -4, 0, 4, 8.
		float dx = (DisplayInfo.worldBorders.width - 2f * leftRightMargin) / (coinsInRow - 1);
		
		for (int i=0; i<coinsInRow; i++)
		{
			GameObject smallCoinGameObject = Instantiate(smallLegoCoinPrefab) as GameObject;
			smallCoinGameObject.transform.parent = this.transform;
			smallCoinGameObject.transform.localPosition = Vector3.right * (x0 + i * dx);
			// Odd-indexed coins are raised to stagger the row.
			if (i % 2 == 1) smallCoinGameObject.transform.localPosition += Vector3.up * secondCoinOffset;
			
			smallCoinSprites[i] = smallCoinGameObject.GetComponent<tk2dSprite>();
		}
	}
	
	private void UpdateCoins()
	{
		for (int i=0; i<coinsInRow; i++)
		{
			tk2dSprite smallSprite = smallCoinSprites[i];
			smallSprite.spriteId =
				smallSprite.GetSpriteIdByName((i < numOfCoinsOn) ? onCoinSpriteName : offCoinSpriteName);
		}
	}
}
