/*
 * Awake sets the rotor clip's speed to zero and starts it playing, so the rotor stays still at
 * first. StartRotor and StopRotor kill earlier Go tweens on that clip's state and hand its "speed"
 * to Go with a target of 1 or 0. They also start or stop the helicopter sound to match. Instance
 * is cleared on destroy only by the component it points at.
 */
using UnityEngine;

public class VehicleChopperController : MonoBehaviour {
    private static VehicleChopperController instance;
    [SerializeField]
    private AnimationClip rotorAnimation;

    public static VehicleChopperController Instance {
        get { return instance; }
    }

    private void Awake() {
        instance = this;
        animation[rotorAnimation.name].speed = 0f;
        animation.Play();
    }

    private void OnDestroy() {
        if (Equals(instance)) {
            instance = null;
        }
    }

    public void StartRotor() {
        Go.killAllTweensWithTarget(animation[rotorAnimation.name]);
        Go.to(animation[rotorAnimation.name], 1f, new GoTweenConfig().floatProp("speed", 1f));
        SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Helicopter);
    }

    public void StopRotor() {
        Go.killAllTweensWithTarget(animation[rotorAnimation.name]);
        Go.to(animation[rotorAnimation.name], 1f, new GoTweenConfig().floatProp("speed", 0f));
        SoundEffectManager.Instance.StopSoundEffect(SoundEffectID.Helicopter);
    }
}
