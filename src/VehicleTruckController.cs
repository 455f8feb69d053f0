/*
 * Plays the attached animation if it is not already playing; OnJump forwards to
 * VehicleHandlingController.Jump.
 */
using UnityEngine;

public class VehicleTruckController : MonoBehaviour {
    public void StartJumpAnimation() {
        if (!animation.isPlaying) {
            animation.Play();
        }
    }

    public void OnJump() {
        VehicleHandlingController.Instance.Jump();
    }
}
