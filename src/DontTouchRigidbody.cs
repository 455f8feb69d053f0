using UnityEngine;

/// <summary>
/// Marker: vehicle handling leaves this rigidbody alone.
/// </summary>
public class DontTouchRigidbody : MonoBehaviour {
}
