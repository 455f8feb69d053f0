/// <summary>
/// Camera placements used by CameraController.
/// </summary>
public enum CameraMode {
	CarCloseUp,
	CarCloseUpLarge,
	CarCloseUpLargeDecoration,
	CarFollowing,
	CarFollowingFixedZ
}
