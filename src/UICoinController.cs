/*
 * Shows a coin as collected by swapping its sprite. When animated, it pops from double size back
 * to normal on unscaled time, so the pop plays even when the game is paused.
 */
using UnityEngine;

public class UICoinController : MonoBehaviour
{
    [SerializeField]
    private UISprite sprite;

    public void Activate(bool animated)
    {
        sprite.spriteName = "point_filled";

        if(animated)
        {
            transform.localScale = Vector3.one * 2f;

            Go.to(transform, 0.35f, new GoTweenConfig()
                .scale(1f, false)
                .setEaseType(GoEaseType.QuadOut)
				.setUpdateType(GoUpdateType.OnUnscaledFixedTimeStep)
            );
        }
    }
}
