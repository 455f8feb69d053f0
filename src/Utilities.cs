/*
 * Shared helpers: a cached AudioManager lookup, device checks, an in-place shuffle and quad mesh
 * builders.
 */
using UnityEngine;
using System.Collections;

public static class Utilities {
	static AudioManager audioManager;
	public static bool hasStarted = false;
	
	public static AudioManager GetAudioManager() {
		// The search runs again only while nothing is cached or the cached object was destroyed,
		// because Unity's null check treats a destroyed object as null.
		if(audioManager == null) {
			audioManager = Object.FindObjectOfType(typeof(AudioManager)) as AudioManager;
		}
		return audioManager;
	}
	
	public static bool IsIpad() {
		return false;
	}
	
	public static bool IsLowResDevice() {
		// Uses the larger side of the screen resolution: 480x800 is not low-res, 480x640 is.
		float _highestRes = Screen.currentResolution.width > Screen.currentResolution.height ? Screen.currentResolution.width : Screen.currentResolution.height;
		return _highestRes < 800f;
	}
	
	public static bool IsLowEndDevice() {
		return true;
	}	

	public static void ShuffleArray(ArrayList arrayList) {
	   int n = arrayList.Count;
	   while (n > 1) {
	        n--;
	        // With int arguments Random.Range excludes the maximum, so k runs from 0 to n and an
	        // element may stay in place. n goes down from Count-1 to 1.
	        int k = Random.Range(0,n + 1);
	        object temp = arrayList[k];
	        arrayList[k] = arrayList[n];
	        arrayList[n] = temp; 
	   }
	}
	
	public static Mesh CreatePlaneMesh(float width, float height) {
        return CreatePlaneMesh(-width * 0.5f, -height * 0.5f, width, height);
    }
	 
    /// <summary>
    /// Quad at z 0 spanning x to x+width and y to y+height, with UV 0 to 1 on the same corners.
    /// Example: 32 by 24 centred gives corners at ±16, ±12. It has two triangles, 0,1,2 and 2,1,3.
    /// </summary>
    public static Mesh CreatePlaneMesh(float x, float y, float width, float height) {
        Mesh _mesh = new Mesh();
 
        Vector3[] _vertices = new Vector3[4] {
            new Vector3(x + width, y + height, 0), // ll
            new Vector3(x + width, y, 0),       // ul
			new Vector3(x, y + height, 0), // lr
			new Vector3(x, y, 0)        // ur
         
		};
		
		Vector2[] _uvs = new Vector2[] {
            new Vector2(1, 1), // ll
            new Vector2(1, 0), // ul
			new Vector2(0, 1), // lr
			new Vector2(0, 0)  // ur
         
        };
 
        int[] _triangles = new int[] { 0, 1, 2, 2, 1, 3 };
 
        _mesh.vertices = _vertices;
		_mesh.uv = _uvs;
        _mesh.triangles = _triangles;
     
        return _mesh;
    }
}
