/*
 * Stores the main orthographic camera's visible world rectangle around the origin; run Init first.
 */
using UnityEngine;

public static class DisplayInfo {
	
	public static Rect worldBorders;
	
	public static void Init() {
		Camera cam = Camera.main;
		worldBorders = new Rect(-cam.orthographicSize * cam.aspect, -cam.orthographicSize, cam.orthographicSize * cam.aspect * 2, cam.orthographicSize * 2);
	}
}
