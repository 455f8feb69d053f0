// Stand-in for the Unity engine (written for this project from its callers): Camera with real perspective and orthographic projection, Screen, Resolution.
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public int cullingMask = -1;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);

		// The first enabled camera tagged "MainCamera".
		public static Camera main
		{
			get { return (Camera)FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).CompareTag("MainCamera")); }
		}

		public float aspect { get { return rect.width * Screen.width / (rect.height * Screen.height); } }

		// Half the view's height at one unit in front of the camera (perspective) or at any depth (orthographic).
		float HalfHeight(float depth) { return orthographic ? orthographicSize : depth * System.MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			float h = HalfHeight(p.z);
			float nx = (p.x - rect.x * Screen.width) / (rect.width * Screen.width) * 2f - 1f;
			float ny = (p.y - rect.y * Screen.height) / (rect.height * Screen.height) * 2f - 1f;
			return transform.position + transform.rotation * new Vector3(nx * h * aspect, ny * h, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((rect.x + (local.x / (h * aspect) + 1f) * 0.5f * rect.width) * Screen.width,
				(rect.y + (local.y / h + 1f) * 0.5f * rect.height) * Screen.height, local.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 origin = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(origin, orthographic ? transform.forward : origin - transform.position);
		}
	}

	public struct Resolution
	{
		public int width, height;
	}

	public static class Screen
	{
		public static int width { get; private set; } = 960;
		public static int height { get; private set; } = 640;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height }; } }
		public static void SetResolution(int width, int height, bool fullscreen) { Screen.width = width; Screen.height = height; }
	}
}
