using UnityEngine;

/// <summary>
/// Adjusts the camera's viewport and orthographic size to match the specified region in screen coordinates.
/// </summary>

[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
[ExecuteInEditMode]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera whose screen rectangle will be used as a guide to set the local camera's rectangle.
	/// </summary>

	public Camera sourceCamera;

	/// <summary>
	/// Transform whose position will be mimicked by the camera.
	/// </summary>

	public Transform topLeft;

	/// <summary>
	/// Transform whose position will be mimicked by the camera.
	/// </summary>

	public Transform bottomRight;

	/// <summary>
	/// Orthographic camera's full size.
	/// </summary>

	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rect is normalized 0..1 and screen y grows upward, so bottomRight gives the
			// bottom edge. Example: screen 1000 high, tl.y 800, br.y 300 gives y 0.3, height 0.5.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Size scales with the rect's height, e.g. fullSize 1 and height 0.5 give 0.5.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
