/*
 * Orbits the object around a pivot at its starting world position plus point, turning speed
 * degrees per second about axis. It also draws the axis and the pivot as gizmos.
 */
using UnityEngine;

public class Rotator : MonoBehaviour {
    [SerializeField]
    private Vector3 point = Vector3.zero;
    [SerializeField]
    private Vector3 axis = Vector3.up;
    [SerializeField]
    private float speed = 1f;

    private Vector3 originalPosition = Vector3.zero;

    private void Start() {
        originalPosition = transform.position;
    }

    private void Update() {
        transform.RotateAround(originalPosition + point, axis, speed * Time.deltaTime);
    }

    private void OnDrawGizmos() {
        Gizmos.color = Color.red;
        Gizmos.DrawLine(transform.position, transform.position + axis);

        // Before play, originalPosition has not been captured, so the pivot gizmo uses the current
        // position instead.
        if (Application.isPlaying) {
            Gizmos.DrawCube(originalPosition + point, new Vector3(0.5f, 0.5f, 0.5f));
        }
        else {
            Gizmos.DrawCube(transform.position + point, new Vector3(0.5f, 0.5f, 0.5f));
        }
    }
}
