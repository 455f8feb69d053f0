using UnityEngine;

/// <summary>
/// This is used to build mesh and animate for our hint arrow in building scene.
/// </summary>
public class HelpBuildArrowController : MonoBehaviour {
	
	/// <summary>
	/// The arrow mesh.
	/// </summary>
	private Mesh myMesh;
	
	/// <summary>
	/// The start point.
	/// </summary>
	private Vector3 startPoint;
	
	/// <summary>
	/// The this transform.
	/// </summary>
	private Transform thisTransform;
	
	/// <summary>
	/// The time moved used for animation.
	/// </summary>
	private float moveTime;
	
	/// <summary>
	/// The length of the arrow.
	/// </summary>
	private float arrowLength;
	
	/// <summary>
	/// The depth of the arrow.
	/// </summary>
	private float arrowDepth = 12f;
	
	/// <summary>
	/// Sets the start point.
	/// </summary>
	/// <param name='startPoint'>
	/// Start point.
	/// </param>
	public void SetStartPoint(Vector3 startPoint) {
		// Keeps the arrow at a fixed depth whatever z the caller passes.
		startPoint.z = arrowDepth;
		this.startPoint = startPoint;
		transform.position = startPoint;
	}
	
	
	/// <summary>
	/// Sets the end point.
	/// </summary>
	/// <param name='endPoint'>
	/// End point.
	/// </param>
	public void SetEndPoint(Vector3 endPoint) {
		endPoint.z = arrowDepth;
		// The quad spans y from 0 to 1, so rotating up onto the direction and scaling y by its
		// length makes it reach the end point. Call SetStartPoint first, because this uses
		// startPoint.
		Vector3 direction = (endPoint - startPoint);
		Quaternion rotation = Quaternion.FromToRotation(Vector3.up, direction);
		thisTransform.rotation = rotation;
		arrowLength = direction.magnitude;
		thisTransform.localScale = new Vector3(1f, arrowLength, 1f);
	}
	
	
	/// <summary>
	/// Awake and builds the arrow mesh.
	/// </summary>
	void Awake () {
		thisTransform = transform;
		myMesh = CreatePlaneMesh();
		GetComponent<MeshFilter>().mesh = myMesh;
	}
	
	
	/// <summary>
	/// Creates the plane mesh.
	/// </summary>
	/// <returns>
	/// The plane mesh.
	/// </returns>
	private Mesh CreatePlaneMesh() {
		Mesh mesh = new Mesh();
		Vector3[] vertices = {
		    new Vector3 (0.5f, 1f, 0),
		    new Vector3 (0.5f, 0f, 0),
		    new Vector3 (-0.5f, 1f, 0),
		    new Vector3 (-0.5f, 0f, 0)
		};

		Vector2[] uvs = new Vector2[] {
			new Vector2( 1, 1 ),
		    new Vector2( 1, 0 ),
		    new Vector2( 0, 1 ),
		    new Vector2( 0, 0 )
		};
		
		// Two triangles share the 2 to 1 edge and make one quad whose base sits at the origin.
		int[] triangles = new int[] { 0, 1, 2, 2, 1, 3 };
		mesh.vertices = vertices;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		return mesh;
	}
	
	
	/// <summary>
	/// Fixes the update.
	/// </summary>
	void FixedUpdate () {
		// Moves the UVs a fixed step per physics tick. Scaling v by the length keeps the texture
		// from stretching, so a 5-unit arrow repeats the texture 5 times. The texture must use
		// repeat wrap mode.
		moveTime += 0.008f;
		Vector2[] uvs = new Vector2[] {
			new Vector2( 1, (1 - moveTime) * arrowLength ),
			new Vector2( 1, (0 - moveTime) * arrowLength ),
			new Vector2( 0, (1 - moveTime) * arrowLength ),
			new Vector2( 0, (0 - moveTime) * arrowLength )
		};
		myMesh.uv = uvs;
	}
}
