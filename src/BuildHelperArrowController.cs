/*
 * Builds a flat quad on the attached MeshFilter and stretches it between two points as an arrow
 * whose texture scrolls over time. Init must run first so the mesh exists; UpdateArrow can then be
 * called again whenever the endpoints move.
 */
using UnityEngine;

public class BuildHelperArrowController : MonoBehaviour {

	#region Public methods
	public void Init(Vector3 startPoint, Vector3 endPoint) {
		// Initialize arrow
		CreatePlane();
		UpdateArrow(startPoint, endPoint);
	}

	public void UpdateArrow(Vector3 startPoint, Vector3 endPoint) {
		// Update arrow
		float length = Vector3.Distance(startPoint, endPoint);
		// The quad spans z from 0 to 1, so scaling z by the distance makes it exactly that long.
		transform.localScale = new Vector3(1, 1, length);
		// Tiling the texture by the same length keeps one repeat per unit, e.g. a length of 3
		// gives three repeats.
		renderer.material.mainTextureScale = new Vector2(1, length);
		transform.position = startPoint;
		// Because the quad starts at its local origin, aiming from startPoint puts its far edge on
		// endPoint.
		transform.LookAt(endPoint, Vector3.back);
	}
	#endregion

	#region Private methods
	void Update() {
		// The offset goes from 0 toward -1 each second and wraps, scrolling the texture along the
		// arrow.
		renderer.material.mainTextureOffset = new Vector2(0, -Time.timeSinceLevelLoad % 1);
	}

	private void CreatePlane(){
		const int width = 1;
		const int height = 1;

		// Create mesh
		var meshFilter = GetComponent<MeshFilter>();
		var mesh = new Mesh();
		meshFilter.mesh = mesh;		

		// Create mesh vertices 
		Vector3[] vertices = new Vector3[4];
		// Vertices lie on y = 0, centred on x, running from z 0 to height so the pivot sits at the
		// arrow's base.
		vertices[0] = new Vector3(-width * 0.5f, 0, 0);
		vertices[1] = new Vector3(width * 0.5f, 0, 0);
		vertices[2] = new Vector3(-width * 0.5f, 0, height);
		vertices[3] = new Vector3(width * 0.5f, 0, height);
		mesh.vertices = vertices;

		// Create mesh triandles
		int[] triangles = new int[6];
		// Triangles 0-2-1 and 2-3-1 cover the quad; reversing their winding flips the visible
		// side.
		triangles[0] = 0;
		triangles[1] = 2;
		triangles[2] = 1;
		triangles[3] = 2;
		triangles[4] = 3;
		triangles[5] = 1;
		mesh.triangles = triangles;

		// Create mesh normals
		Vector3[] normals = new Vector3[4];
		normals[0] = -Vector3.forward;
		normals[1] = -Vector3.forward;
		normals[2] = -Vector3.forward;
		normals[3] = -Vector3.forward;
		mesh.normals = normals;

		// Create mesh UVs
		Vector2[] uvs = new Vector2[4];
		uvs[0] = new Vector2(0, 0);
		uvs[1] = new Vector2(1, 0);
		uvs[2] = new Vector2(0, 1);
		uvs[3] = new Vector2(1, 1);
		mesh.uv = uvs;
	}
	#endregion
}
