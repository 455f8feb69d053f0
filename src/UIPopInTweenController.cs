/*
 * Scales the transform between zero and the scale it had at Awake in 0.4-second GoKit tweens,
 * easing back-out to show and back-in to hide, and each tween kills the one before. IsOnScreen
 * changes as soon as Show or Hide is called, while IsAnimating stays true until the latest tween's
 * end time.
 */
using UnityEngine;

/// <summary>
/// Pops a widget in from nothing to its own scale, and out again; it starts hidden.
/// </summary>
public class UIPopInTweenController : MonoBehaviour
{
    private const float duration = 0.4f;
    
    private Vector3 shownScale;
    private bool isOnScreen = false;
    private float animationEndTime = 0f;
    
    public bool IsOnScreen
    {
        get { return isOnScreen; }
    }
    
    public bool IsAnimating
    {
        get { return Time.time < animationEndTime; }
    }
    
    private void Awake()
    {
        shownScale = transform.localScale;
        transform.localScale = Vector3.zero;
    }
    
    public void Show()
    {
        isOnScreen = true;
        Tween(shownScale, GoEaseType.BackOut);
    }
    
    public void Hide()
    {
        isOnScreen = false;
        Tween(Vector3.zero, GoEaseType.BackIn);
    }
    
    private void Tween(Vector3 scale, GoEaseType easeType)
    {
        Go.killAllTweensWithTarget(transform);
        Go.to(transform, duration, new GoTweenConfig().scale(scale, false).setEaseType(easeType));
        animationEndTime = Time.time + duration;
    }
}
