/*
 * Sets UVs from this object's scale at half a UV unit per scale unit, so scale 4 by 2 maps up to 2
 * by 1; the mesh must have exactly four vertices.
 */
using UnityEngine;

public class TrophyBackgroundController : MonoBehaviour
{
	private void Start()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;

		float xOffset = transform.localScale.x * 0.5f;
		float yOffset = transform.localScale.y * 0.5f;

		mesh.uv = new Vector2[]
		{
			new Vector2(xOffset, 0),
			new Vector2(0, yOffset),
			new Vector2(xOffset, yOffset),
			new Vector2(0, 0)
		};

		GetComponent<MeshFilter>().mesh = mesh;
	}
}
