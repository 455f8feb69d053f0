/*
 * Switches the legs between a running clip, played at double speed, and a standing clip, starting
 * and stopping the legs sound to match. Instance points at the last component awoken and is
 * cleared only by that one on destroy.
 */
using UnityEngine;

public class VehicleLegsController : MonoBehaviour {
    private static VehicleLegsController instance;
    public static VehicleLegsController Instance {
        get { return instance; }
    }

    [SerializeField]
    private AnimationClip clipStand;
    [SerializeField]
    private AnimationClip clipRunning;

    private void Awake() {
        instance = this;

        animation[clipRunning.name].speed = 2f;
    }

    private void OnDestroy() {
        if (Equals(instance)) {
            instance = null;
        }
    }

    public void Init() {
        animation.Play(clipRunning.name);
        SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Legs);
    }

    public void Stop() {
        animation.Play(clipStand.name);
        SoundEffectManager.Instance.StopSoundEffect(SoundEffectID.Legs);
    }
}
