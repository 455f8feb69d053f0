/*
 * Ignite activates all fire objects together and Stop deactivates them; Awake calls Stop so they
 * start hidden. Instance tracks the last component awoken and is cleared only by that one on
 * destroy.
 */
using UnityEngine;

public class VehicleTurboController : MonoBehaviour {
    public static VehicleTurboController Instance { get; private set; }

    private bool isEnabled = false;

    [SerializeField]
    private GameObject[] fireObjs = new GameObject[0];

    private void Awake() {
        Instance = this;
        Stop();
    }

    private void OnDestroy() {
        if (Equals(Instance)) {
            Instance = null;
        }
    }

    public void Ignite() {
        isEnabled = true;
        for (int i = 0; i < fireObjs.Length; i++) {
            fireObjs[i].SetActive(isEnabled);
        }
    }

    public void Stop() {
        isEnabled = false;
        for (int i = 0; i < fireObjs.Length; i++) {
            fireObjs[i].SetActive(isEnabled);
        }
    }
}
