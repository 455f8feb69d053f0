/*
 * Keeps the last awakened instance as a global and switches its collider on or off on request;
 * NGUI clicks that reach it do nothing.
 */
using UnityEngine;

public class CaptureInput : MonoBehaviour
{
    public static CaptureInput Instance { get; private set; }

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public void SetEnabled(bool enabled)
    {
        collider.enabled = enabled;
    }

    /**
     * NGUI event method
     */
    private void OnClick()
    {
        
    }
}
