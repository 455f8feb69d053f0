using UnityEngine;

/// <summary>
/// Full-screen colour overlay that fades towards a target colour; creates itself on first use.
/// </summary>
public class CameraFade : MonoBehaviour {
	#region Private members
	private static CameraFade instance;

	private Color currentColor = Color.clear;
	private Color startColor = Color.clear;
	private Color targetColor = Color.clear;
	private float fadeDuration;
	private float fadeTime;
	#endregion

	#region Public methods and properties
	public static CameraFade Instance {
		get {
			// A destroyed instance compares equal to null, so a new one is made after a scene load.
			if (instance == null) {
				instance = new GameObject("CameraFade").AddComponent<CameraFade>();
			}
			return instance;
		}
	}

	/// <summary>
	/// Fades from the current colour to color over duration seconds; 0 or less sets it at once.
	/// </summary>
	public void StartFade(Color color, float duration) {
		startColor = currentColor;
		targetColor = color;
		fadeDuration = duration;
		fadeTime = 0f;
		if (duration <= 0f) {
			currentColor = color;
		}
	}
	#endregion

	#region Monobehaviour messages
	void Awake() {
		instance = this;
	}

	void OnDestroy() {
		if (Equals(instance)) {
			instance = null;
		}
	}

	void Update() {
		if (currentColor == targetColor) {
			return;
		}
		fadeTime += Time.deltaTime;
		currentColor = fadeTime >= fadeDuration ? targetColor : Color.Lerp(startColor, targetColor, fadeTime / fadeDuration);
	}
	#endregion
}
