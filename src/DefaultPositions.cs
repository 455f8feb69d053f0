/*
 * Fixed positions shared as mutable statics: where the main camera sits and where each object pool
 * is parked. The menus pool and the menu scene pool both use (100, -100, 0).
 */
using UnityEngine;

public static class DefaultPositions {
	public static Vector3 mainCameraPosition = new Vector3(0f, 0f, -15f);
	
	public static Vector3 miscPoolPosition = new Vector3(100f, 100f, 0f);
	public static Vector3 scrollingElementsPoolPosition = new Vector3(-100f, 100f, 0f);
	public static Vector3 brickPoolPosition = new Vector3(0f, -50f, -8f);
	
	public static Vector3 levelScenePoolPosition = new Vector3(-100f, -100f, 0f);
	public static Vector3 buildScenePoolPosition = new Vector3(0f, -100f, 0f);
	public static Vector3 menuScenePoolPosition = new Vector3(100f, -100f, 0f);
	public static Vector3 trophyScenePoolPosition = new Vector3(200f, -100f, 0f);
	
	public static Vector3 menusPoolPosition = new Vector3(100f, -100f, 0f);
}
