/*
 * On click, reports the tap and disables the buttons of whichever menu panels exist, fading to
 * black when the main panel does. After 0.3 s it starts loading the configured scene
 * asynchronously.
 */
using UnityEngine;
using System.Collections;

public class UILegacyButtonController : MonoBehaviour
{
    [SerializeField]
    private string levelName;

    private void OnClick()
    {
        StartCoroutine(CoLoadLegacyGame());
    }

    private IEnumerator CoLoadLegacyGame()
    {
        FlurryController.Instance.TapLegacyGame();
        
        if(UIMainPanelController.Instance != null && UIMainPanelController.Instance.gameObject != null)
        {
            UIMainPanelController.Instance.DisableButtons();
            UIColorOverlayController.Instance.Fade(Color.black, 0.3f);
        }
        
        if(UIMainMenuPanelController.Instance != null && UIMainMenuPanelController.Instance.gameObject != null)
        {
            UIMainMenuPanelController.Instance.DisableButtons();
        }
        
        // Gives the 0.3 s fade time to finish before loading starts.
        yield return new WaitForSeconds(0.3f);
        
        Application.LoadLevelAsync(levelName);
    }
}
