/*
 * Loading screen. Awake sets quality, frame rate, gravity and resolution and hides the progress
 * coins. The coroutine plays the logo intro on the first visit only, then loads the Game scene and
 * lights coins as the load progresses.
 */
using UnityEngine;
using System.Collections;

public class UILoadPanelController : MonoBehaviour
{
	[SerializeField]
	private UISprite[] coinSprites;
    
    [SerializeField]
    private UISprite legoLogo;
    [SerializeField]
    private UISprite juniorsLogo;
    
    /// <summary>
    /// Static, so it outlives scene loads and later returns skip the intro.
    /// </summary>
    private static bool hasRun = false;
    
    private void Awake()
    {
        if (Utilities.IsLowEndDevice())
            QualitySettings.DecreaseLevel();
        
        Application.targetFrameRate = 60;
        // About twice Unity's default gravity of 9.81.
        Physics.gravity = Vector3.down * 20f;
        
        foreach(UISprite s in coinSprites)
        {
            s.enabled = false;
        }
        
        Screen.SetResolution(800, 480, true);
        
        if(!hasRun)
        {
            juniorsLogo.enabled = false;
        }
    }
    
    private void Start()
    {
        StartCoroutine(CoShowLoadScreen());
    }
    
    private IEnumerator CoShowLoadScreen()
    {
        if(!hasRun)
        {
            Vector3 legoLogoPosition = legoLogo.transform.localPosition;
            // The logo starts at the panel's center and slides back to its placed position.
            legoLogo.transform.localPosition = Vector3.zero;

            yield return null;
            
            Go.to(legoLogo.transform, 0.4f, new GoTweenConfig().localPosition(legoLogoPosition, false).setEaseType(GoEaseType.QuartOut));
            yield return new WaitForSeconds(0.2f);
            
            juniorsLogo.enabled = true;
            Go.from(juniorsLogo, 0.5f, new GoTweenConfig().floatProp("alpha", 0, false));
            yield return new WaitForSeconds(0.8f);
        }
        
        yield return new WaitForSeconds(0.3f);
        
        hasRun = true;
        
        AsyncOperation ao = Application.LoadLevelAsync("Game");
        
        while (!ao.isDone)
        {
            float pct = ao.progress;
            
            for(int i=0; i<coinSprites.Length; i++)
            {
                // Coins light in proportion and stay lit: with 10 sprites at progress 0.45,
                // indices 0 to 4 show, since i < 4.5.
                if(i < pct * coinSprites.Length)
                {
                    coinSprites[i].enabled = true;
                }
            }

            yield return null;
        }
    }
}
