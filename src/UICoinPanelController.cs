/*
 * Builds a grid of coin slots, filling those already earned, and plays the unlock sequence. The
 * sequence pauses time and runs its tweens on unscaled time. It enables the input catcher, hides
 * the control buttons and dims the background. It then flies the coins in shuffled order to one
 * point, and each arrival bumps the gift larger. The gift pops into a shine while the unlocked
 * content is shown. Finally the sequence resets stats, rebuilds the grid and restarts play. The
 * coroutine and the tween callbacks share coins and coinStep, and coins is set to null before the
 * rebuild so late callbacks do nothing.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class UICoinPanelController : MonoBehaviour
{
    private static UICoinPanelController instance;

    [SerializeField]
    private UICoinController coinPrefab;
    [SerializeField]
    private int numRows;
    [SerializeField]
    private float coinDist;
    [SerializeField]
    private UIRoot uiRoot;
    [SerializeField]
    private Transform giftTransform;

    [SerializeField]
    private Transform shineTransform;
    [SerializeField]
    private UISprite giftSprite;
    [SerializeField]
    private ParticleSystem particles;

    [SerializeField]
    private UITexture backgroundTexture;



    
    private UICoinController[] coins;
	
	private int coinStep;

    public static UICoinPanelController Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        instance = this;
    }

    void OnDestroy()
    {
        if (Equals(instance))
        {
            instance = null;
        }
    }

    public void Init()
    {
        CreateRows();

        giftTransform.localScale = Vector3.zero;
        shineTransform.localScale = Vector3.zero;
        
        backgroundTexture.enabled = false;
    }

    public void ShowCoin(int coinID)
    {
        coins[coinID].Activate(true);
    }

    public void InvokeUnlockPartSequence(IUnlockableData unlockData)
    {
        StartCoroutine(CoUnlockPartSequence(unlockData));
    }

    private void CreateRows()
    {
        // Destroyed at once rather than at frame end, so the old slots are gone before new ones
        // are parented here.
        if(coins != null)
        {
            for(int i=0; i<coins.Length; i++)
            {
                DestroyImmediate(coins[i].gameObject);
            }
        }

        coins = new UICoinController[GeneralDataManager.Instance.NumCoins];

        // Columns round up: 10 coins in 3 rows give 4 columns, so the rows hold 4, 4 and 2.
        int numCols = Mathf.CeilToInt((float)GeneralDataManager.Instance.NumCoins / (float)numRows);
        int numLeftToCreate = GeneralDataManager.Instance.NumCoins;

        for(int row=0; row<numRows; row++)
        {
            if(numLeftToCreate <= 0)
            {
                break;
            }

            for(int col=0; col<numCols; col++)
            {
                // Each row is centered on x = 0: with 4 columns and coinDist 50, x is -75, -25, 25
                // and 75, and each row steps down by coinDist.
                Vector3 rowPos = new Vector3(-((float)(numCols-1) * 0.5f) * coinDist + col * coinDist, row * -coinDist, 0);
                
                UICoinController coin = (UICoinController)Instantiate(coinPrefab);
                coin.transform.parent = transform;
                coin.transform.localScale = Vector3.one;
                coin.transform.localPosition = rowPos;

                // Row-major index, the same numbering ShowCoin uses.
                int index = col + row * numCols;
                coins[index] = coin;

                // Slots below the current points start filled, without the pop.
                if(index < LevelStatsController.Instance.Points)
                {
                    coin.Activate(false);
                }

                numLeftToCreate--;

                if(numLeftToCreate == 0)
                {
                    break;
                }
            }
        }
    }

    private IEnumerator CoUnlockPartSequence(IUnlockableData unlockData)
    {
        // Pauses play; every tween below uses unscaled time so the sequence still runs.
        Time.timeScale = 0f;
        
        CaptureInput.Instance.SetEnabled(true);
        UIInGamePanelController.Instance.Hide(true);

        backgroundTexture.enabled = true;
        backgroundTexture.alpha = 0f;

        Go.to(backgroundTexture, 0.5f, new GoTweenConfig().setUpdateType(GoUpdateType.OnUnscaledFixedTimeStep).floatProp("alpha", 0.5f, false));
        
        yield return StartCoroutine(FFTools.CoWait(1f));
        
        // Target for the coins, gift and shine: half the root's active height below this panel's
        // origin.
        Vector3 centerOfScreen = new Vector3(0f, -uiRoot.activeHeight * 0.5f, 0f);
        
        giftTransform.localPosition = centerOfScreen;
        shineTransform.localPosition = centerOfScreen;
        
        // A shuffled copy changes only the flight order, not the slot numbering in coins.
        List<UICoinController> coinList = new List<UICoinController>(coins);
        FFTools.Shuffle(coinList);
        
        coinStep = 0;

        float waitTime = 0.5f;

        for(int i=0; i<coinList.Count; i++)
        {
            Go.to(coinList[i].transform, 0.3f, new GoTweenConfig()
                        .setUpdateType(GoUpdateType.OnUnscaledFixedTimeStep)
    					.setEaseType(GoEaseType.SineIn)
                        .localPosition(centerOfScreen, false)
                        .onComplete(new Action<AbstractGoTween>(OnCoinAnimComplete))
                    );
            
            // Gaps between launches start at 0.45 s and shrink by 0.05 s down to a floor of 0.1 s,
            // which is reached at the eighth coin.
            waitTime = Mathf.Max(0.1f, waitTime - 0.05f);
            
            yield return StartCoroutine(FFTools.CoWait(waitTime));
        }
        
        // The last coin's wait of at least 0.1 s plus this 0.2 s covers its 0.3 s flight.
        yield return StartCoroutine(FFTools.CoWait(0.2f));
        
        for(int i=0; i<coins.Length; i++)
        {
            Destroy(coins[i].gameObject);
        }

        coins = null;
        
        // Stops any arrival bump still running on the gift before its final pop.
        Go.killAllTweensWithTarget(giftTransform);
        
        giftTransform.localRotation = Quaternion.identity;
        giftTransform.localScale = Vector3.one * 1.4f;

        Go.to(giftTransform, 0.3f, new GoTweenConfig().scale(1f, false).setUpdateType(GoUpdateType.OnUnscaledFixedTimeStep).setEaseType(GoEaseType.QuadOut));
        
        SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Gift);
        particles.Emit(100);
        
        yield return StartCoroutine(FFTools.CoWait(0.3f));
        
        // Once the gift's pop has played, hides the gift at once; the shine takes its place.
        Go.killAllTweensWithTarget(giftTransform);
        giftTransform.localScale = new Vector3(0f, 0f, 1f);
        
        Go.to(shineTransform, 0.3f, new GoTweenConfig().scale(1f, false).setEaseType(GoEaseType.QuadOut).setUpdateType(GoUpdateType.OnUnscaledFixedTimeStep));
        
        yield return StartCoroutine(UnlockedContentPresenterController.Instance.CoShowUnlockedContent(unlockData));
        
        Go.to(shineTransform, 0.3f, new GoTweenConfig().scale(0f, false).setEaseType(GoEaseType.QuadIn).setUpdateType(GoUpdateType.OnUnscaledFixedTimeStep));
        Go.to(backgroundTexture, 0.5f, new GoTweenConfig().setUpdateType(GoUpdateType.OnUnscaledFixedTimeStep).floatProp("alpha", 0f, false));
        
        yield return StartCoroutine(FFTools.CoWait(0.5f));
        
        // Stats are reset before CreateRows reads Points, so the new grid reflects the reset
        // value.
        LevelStatsController.Instance.Reset();
        
        CreateRows();

        backgroundTexture.enabled = false;

        CaptureInput.Instance.SetEnabled(false);
        
        UIInGamePanelController.Instance.Show(true);
        
		VehicleHandlingController.Instance.StartVehicle();
        
        // Time resumes only after the UI and the vehicle are restored.
        Time.timeScale = 1f;
    }

    private void OnCoinAnimComplete(AbstractGoTween goTween)
    {
        // Counts arrivals; it still rises after coins is null, but nothing else happens then.
        coinStep++;

        if(coins == null)
        {
            return;
        }

        // Scale grows from 0.3 toward 1 as coins arrive: with 10 coins the 5th gives 0.3 + 0.5 ×
        // 0.7 = 0.65. The gift is set 0.1 larger and tweened down over 0.1 s with a random tilt of
        // up to 5 degrees.
        float xScaleMod = 0.3f + (float)coinStep / (float)coins.Length * 0.7f;

        giftTransform.localScale = Vector3.one * (xScaleMod + 0.1f);

        Go.to(giftTransform, 0.1f, new GoTweenConfig()
            .setUpdateType(GoUpdateType.OnUnscaledFixedTimeStep)
            .scale(xScaleMod, false)
            .localRotation(Vector3.forward * UnityEngine.Random.Range(-5f, 5f), false)
        );
        
        SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.CoinPickup);
    }
}
