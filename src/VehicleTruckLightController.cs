/*
 * All lights are off from Awake until Activate is called. After that, the even- and odd-indexed
 * lights alternate every flashTime seconds in a loop that has no exit of its own.
 */
using UnityEngine;
using System.Collections;

public class VehicleTruckLightController : MonoBehaviour {
    [SerializeField]
    private Light[] lights;

    [SerializeField]
    private float flashTime = 1f;

    public void Activate() {
        StartCoroutine("CoFlash");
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
    /// Odd indexes are set opposite to even ones, so with true, lights 0 and 2 are on while 1 and 3
    /// stay dark.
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
