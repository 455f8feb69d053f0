/*
 * Advances the attached particle system each frame by the real time elapsed since the last frame,
 * taken from realtimeSinceStartup, so its motion ignores Time.timeScale.
 */
using UnityEngine;

public class ParticleHelperController : MonoBehaviour {
    private float lastFrameTime = 0;
    private ParticleSystem particles;

    private void Awake() {
        particles = GetComponent<ParticleSystem>();
        lastFrameTime = Time.realtimeSinceStartup;
    }

    private void Update() {
        float realTime = Time.realtimeSinceStartup;
        float deltaTime = realTime - lastFrameTime;
        lastFrameTime = Time.realtimeSinceStartup;

        particles.Simulate(deltaTime, false, false);
    }
}
