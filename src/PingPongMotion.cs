/*
 * Moves the object back and forth along direction around its Awake local position. The offset is
 * direction × distance × sin(speed × time), so distance is the peak offset each way.
 */
using UnityEngine;

public class PingPongMotion : MonoBehaviour {
    [SerializeField]
    private Vector3 direction = Vector3.up;
    [SerializeField]
    private float distance = 0.1f;
    [SerializeField]
    private float speed = 1f;

    private Vector3 originalLocalPosition = Vector3.zero;

    private void Awake() {
        originalLocalPosition = transform.localPosition;
    }

    private void Update() {
        transform.localPosition = originalLocalPosition + (direction * distance * Mathf.Sin(speed * Time.time));
    }
}
