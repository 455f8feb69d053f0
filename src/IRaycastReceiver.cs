/// <summary>
/// Receives taps found by RaycastInput on its own collider.
/// </summary>
public interface IRaycastReceiver {
	void OnRaycastHit();
}
