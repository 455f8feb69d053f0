/*
 * Holds chosen position and rotation axes at the values the transform had in Awake, and writes
 * them back every LateUpdate in local or world space. Each master switch gates its group of
 * per-axis flags. The captured values are never refreshed.
 */
using UnityEngine;

public class Lock : MonoBehaviour {
    [SerializeField]
    [Header("Position")]
    private bool isPositionLockEnabled;
    [SerializeField]
    private bool isXPositionLocked;
    [SerializeField]
    private bool isYPositionLocked;
    [SerializeField]
    private bool isZPositionLocked;

    [Header("Rotation")]
    [SerializeField]
    private bool isRotationLockEnabled;
    [SerializeField]
    private bool isXRotationLocked;
    [SerializeField]
    private bool isYRotationLocked;
    [SerializeField]
    private bool isZRotationLocked;

    [SerializeField]
    private Space positionSpace = Space.Self;
    [SerializeField]
    private Space rotationSpace = Space.Self;

    /// <summary>
    /// Captured once in Awake in positionSpace and later written back in that same space.
    /// positionSpace should therefore stay as it was at Awake, or the stored values would be
    /// applied in the wrong space.
    /// </summary>
    private Vector3 initialPosition = Vector3.zero;
    /// <summary>
    /// Holds Euler angles read in rotationSpace at Awake, under the same rule as initialPosition.
    /// </summary>
    private Vector3 initalRotation = Vector3.zero;

    private void Awake() {
        if (positionSpace == Space.Self) {
            initialPosition = transform.localPosition;
        }
        else {
            initialPosition = transform.position;
        }

        if (rotationSpace == Space.Self) {
            initalRotation = transform.localRotation.eulerAngles;
        }
        else {
            initalRotation = transform.rotation.eulerAngles;
        }
    }

    /// <summary>
    /// Runs in LateUpdate so the lock overrides movement made by other scripts in Update during the
    /// same frame.
    /// </summary>
    private void LateUpdate() {
        if (isPositionLockEnabled) {
            if (positionSpace == Space.Self) {
                transform.localPosition = GetLockPosition(transform.localPosition);
            }
            else {
                transform.position = GetLockPosition(transform.position);
            }
        }
        if (isRotationLockEnabled) {
            if (rotationSpace == Space.Self) {
                transform.localRotation = Quaternion.Euler(GetLockRotation(transform.localRotation.eulerAngles));
            }
            else {
                transform.rotation = Quaternion.Euler(GetLockRotation(transform.rotation.eulerAngles));
            }
        }
    }

    private Vector3 GetLockPosition(Vector3 position) {
        if (isXPositionLocked) {
            position.x = initialPosition.x;
        }
        if (isYPositionLocked) {
            position.y = initialPosition.y;
        }
        if (isZPositionLocked) {
            position.z = initialPosition.z;
        }
        return position;
    }

    /// <summary>
    /// Replaces whole Euler components, so a locked axis takes the Awake angle while the others
    /// keep this frame's. For example, with initial (0, 90, 0) and only Y locked, (10, 45, 0)
    /// becomes (10, 90, 0).
    /// </summary>
    private Vector3 GetLockRotation(Vector3 rotation) {
        if (isXRotationLocked) {
            rotation.x = initalRotation.x;
        }
        if (isYRotationLocked) {
            rotation.y = initalRotation.y;
        }
        if (isZRotationLocked) {
            rotation.z = initalRotation.z;
        }
        return rotation;
    }
}
