/*
 * Each LateUpdate, clamps the Euler angles of the axes that are switched on, in local or world
 * space, and writes the rotation back. It runs in LateUpdate, after Update, so it limits whatever
 * rotation other scripts set that frame.
 */
using UnityEngine;

public class Limit : MonoBehaviour {
    public enum Axis { X, Y, Z };

    [SerializeField]
    private bool isXRotationLimitEnabled;
    [SerializeField]
    private bool isYRotationLimitEnabled;
    [SerializeField]
    private bool isZRotationLimitEnabled;

    [Header("Rotation")]
    [SerializeField]
    private Space rotationSpace = Space.Self;
    [SerializeField]
    private Vector2 xRotationLimit = Vector2.zero;
    [SerializeField]
    private Vector2 yRotationLimit = Vector2.zero;
    [SerializeField]
    private Vector2 zRotationLimit = Vector2.zero;

    private void LateUpdate() {
        Vector3 rotation = (rotationSpace == Space.Self) ? transform.localRotation.eulerAngles : transform.rotation.eulerAngles;
        if (isXRotationLimitEnabled) {
            rotation.x = RotationClamp(rotation.x, xRotationLimit.x, xRotationLimit.y);
        }
        if (isYRotationLimitEnabled) {
            rotation.y = RotationClamp(rotation.y, yRotationLimit.x, yRotationLimit.y);
        }
        if (isZRotationLimitEnabled) {
            rotation.z = RotationClamp(rotation.z, zRotationLimit.x, zRotationLimit.y);
        }
        if (rotationSpace == Space.Self) {
            transform.localRotation = Quaternion.Euler(rotation);
        }
        else {
            transform.rotation = Quaternion.Euler(rotation);
        }
    }

    /// <summary>
    /// Unity reports angles as 0..360, so DeltaAngle first maps them to -180..180. For example, 350
    /// becomes -10, and with limits (-5, 5) it clamps to -5. The limits are therefore signed
    /// degrees, with x as the minimum and y as the maximum.
    /// </summary>
    private float RotationClamp(float value, float min, float max) {
        float defaultAngle = Mathf.DeltaAngle(0, value);
        return Mathf.Clamp(defaultAngle, min, max);
    }
}
