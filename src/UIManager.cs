/*
 * Runs each panel change as one coroutine on the single UIManager. It waits out the current
 * panel's Hide coroutine, then makes the new panel current, calls its Init and waits out its Show
 * coroutine. A static flag stays set for the whole change, so any ChangePanel call made meanwhile
 * is dropped, not queued. Start opens the panel set in the inspector.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Changes the new game's panels one at a time: hides the current panel, then inits and shows the new one.
/// </summary>
public class UIManager : MonoBehaviour
{
    private static UIManager instance;
    
    private static bool isChangingPanel = false;
    
    [SerializeField]
    private UIPanelController firstPanel;
    
    private UIPanelController currentPanel;
    
    public static UIManager Instance
    {
        get { return instance; }
    }
    
    public static bool IsChangingPanel
    {
        get { return isChangingPanel; }
    }
    
    public UIPanelController CurrentPanel
    {
        get { return currentPanel; }
    }
    
    /// <summary>
    /// This relies on Awake having set instance; a call made before then throws on the null
    /// reference.
    /// </summary>
    public static void ChangePanel(UIPanelController newPanel)
    {
        if(!isChangingPanel)
        {
            instance.StartCoroutine(instance.CoChangePanel(newPanel));
        }
    }
    
    private void Awake()
    {
        instance = this;
    }
    
    private void Start()
    {
        ChangePanel(firstPanel);
    }
    
    private void OnDestroy()
    {
        if(Equals(instance))
        {
            instance = null;
            // The flag is cleared here because destroying this object stops the change coroutine
            // before it reaches its last line, and a flag left true would block every later
            // change.
            isChangingPanel = false;
        }
    }
    
    private IEnumerator CoChangePanel(UIPanelController newPanel)
    {
        isChangingPanel = true;
        
        if(currentPanel != null)
        {
            yield return StartCoroutine(currentPanel.Hide());
        }
        
        currentPanel = newPanel;
        newPanel.Init();
        yield return StartCoroutine(newPanel.Show());
        
        isChangingPanel = false;
    }
}
