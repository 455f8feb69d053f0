/*
 * Chains legacy Animation clips: each frame, the first State whose fromClipName matches the clip
 * last started through Play, once the Animation has stopped, cross-fades into its toClipName. Play
 * records that name so later states can match it.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animation))]
public class AnimationController : MonoBehaviour {

    [Serializable]
    public struct State {
        public string fromClipName;
        public string toClipName;

        /// <summary>
        /// True only when lastPlayed equals fromClipName exactly and nothing is playing; a state
        /// with an empty fromClipName matches before any Play call.
        /// </summary>
        public bool ChangeState(Animation animation, string lastPlayed)
        {
            if (!lastPlayed.Equals(fromClipName))
            {
                return false;
            }
            return !animation.isPlaying;
        }
    }

    [SerializeField]
    private State[] states = new State[0];

    private string lastPlayedAnimation = string.Empty;

	void Update () {
        for (int i = 0; i < states.Length; ++i)
        {
            if (states[i].ChangeState(animation, lastPlayedAnimation))
            {
                Play(states[i].toClipName);
                // Only one transition fires per frame, so array order sets priority.
                break;
            }
        }
	}

    public void Play()
    {
        animation.CrossFade(animation.clip.name, 0.25f);
        lastPlayedAnimation = animation.clip.name;
    }

    public void Play(string animationName)
    {
        animation.CrossFade(animationName, 0.25f);
        lastPlayedAnimation = animationName;
    }
}
