using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Shared helpers: shuffles, name sorting, line projection and real-time waits.
/// </summary>
public static class FFTools {
	#region Public methods
	/// <summary>
	/// In-place Fisher-Yates shuffle of the whole list.
	/// </summary>
	public static void Shuffle<T>(List<T> list) {
		Shuffle(list, 0, list.Count);
	}

	/// <summary>
	/// In-place shuffle of indices start to end - 1 only; items outside the range keep their place.
	/// </summary>
	public static void Shuffle<T>(IList<T> items, int start, int end) {
		for (int i = end - 1; i > start; i--) {
			int k = Random.Range(start, i + 1);
			T temp = items[k];
			items[k] = items[i];
			items[i] = temp;
		}
	}

	/// <summary>
	/// Returns a new array sorted by GameObject name (ordinal, stable for equal names).
	/// </summary>
	public static T[] SortComponentsByGameObjectName<T>(T[] components) where T : Component {
		return components.OrderBy(c => c.gameObject.name, System.StringComparer.Ordinal).ToArray();
	}

	/// <summary>
	/// Closest point to point on the segment from start to end.
	/// </summary>
	public static Vector3 ClosestPointOnLine(Vector3 start, Vector3 end, Vector3 point) {
		Vector3 line = end - start;
		float lengthSqr = line.sqrMagnitude;
		if (lengthSqr == 0f) {
			return start;
		}
		float t = Mathf.Clamp(Vector3.Dot(point - start, line) / lengthSqr, 0f, 1f);
		return start + line * t;
	}

	/// <summary>
	/// Waits the given seconds of real time, so it also runs while Time.timeScale is 0.
	/// </summary>
	public static IEnumerator CoWait(float seconds) {
		float endTime = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < endTime) {
			yield return null;
		}
	}
	#endregion
}
