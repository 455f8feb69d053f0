using UnityEngine;
using System.Collections;

/// <summary>
/// Base of the new game's panels; UIManager inits, shows and hides them.
/// </summary>
public abstract class UIPanelController : MonoBehaviour
{
    public abstract void Init();
    
    public virtual IEnumerator Show()
    {
        yield break;
    }
    
    public virtual IEnumerator Hide()
    {
        yield break;
    }
    
    /// <summary>
    /// Turns off the colliders of the panel's buttons, so no further press reaches them.
    /// </summary>
    public void DisableButtons()
    {
        foreach(Collider buttonCollider in GetComponentsInChildren<Collider>())
        {
            buttonCollider.enabled = false;
        }
    }
}
