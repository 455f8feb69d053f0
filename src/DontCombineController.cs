using UnityEngine;

/// <summary>
/// Marker: mesh combining skips this object.
/// </summary>
public class DontCombineController : MonoBehaviour {
}
