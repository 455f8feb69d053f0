using UnityEngine;

/// <summary>
/// Full-screen colour overlay of the new UI; Fade tweens its widget to the given colour.
/// </summary>
public class UIColorOverlayController : MonoBehaviour
{
    private static UIColorOverlayController instance;
    
    [SerializeField]
    private UIWidget overlay;
    
    public static UIColorOverlayController Instance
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
    
    public void Fade(Color color, float duration)
    {
        Go.to(overlay, duration, new GoTweenConfig().colorProp("color", color));
    }
}
