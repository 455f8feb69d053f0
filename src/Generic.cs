/*
 * Clamps a value between two limits given in either order, e.g. Clamp(5, 3, 1) gives 3.
 */
using UnityEngine;

public static class Generic {
	public static float Clamp(float value, float limit1, float limit2) {
		if(limit1 < limit2)
			return Mathf.Clamp(value, limit1, limit2);
		else
			return Mathf.Clamp(value, limit2, limit1);
	}
}
