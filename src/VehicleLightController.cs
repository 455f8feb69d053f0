/*
 * Toggle starts or stops a flashing loop with a sound. While flashing, the even- and odd-indexed
 * lights swap every flashTime seconds. StopLights ends the loop and the sound and turns all lights
 * off.
 */
using UnityEngine;
using System.Collections;

public class VehicleLightController : MonoBehaviour {
    [SerializeField]
    private Light[] lights;

    [SerializeField]
    private float flashTime = 1f;

    [SerializeField]
    private SoundEffectID sound;

    // <summary>
    // Store the current state of the light
    // </summary>
    private bool isOn = false; // always init at false

    public void Toggle() {
        if (!isOn) {
            // Started by name because StopCoroutine("CoFlash") can only stop a coroutine started
            // that way.
            StartCoroutine("CoFlash");
            SoundEffectManager.Instance.PlaySoundEffect(sound);
            isOn = true;
        }
        else {
            StopLights();
        }
    }

    public void StopLights() {
        isOn = false;
        StopCoroutine("CoFlash");
        SoundEffectManager.Instance.StopSoundEffect(sound);
        TurnOffLigths();
    }

    private void Awake() {
        TurnOffLigths();
    }

    private IEnumerator CoFlash() {
        bool toggleBool = false;
        while (true) {
            toggleBool = !toggleBool;
            ToggleLights(toggleBool);
            yield return new WaitForSeconds(flashTime);
        }
    }

    /// <summary>
    /// Odd indexes get the opposite value: with four lights and true, lights 0 and 2 are on and
    /// lights 1 and 3 are off; the next call flips them.
    /// </summary>
    private void ToggleLights(bool toggleBool) {
        for (int i = 0; i < lights.Length; i++) {
            lights[i].enabled = toggleBool;
            if (i % 2 != 0) {
                lights[i].enabled = !lights[i].enabled;
            }
        }
    }

    private void TurnOffLigths() {
        for (int i = 0; i < lights.Length; i++) {
            lights[i].enabled = false;
        }
    }
}
