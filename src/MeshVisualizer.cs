/*
 * While the object is selected in the editor, draws a red wire cube at each vertex and a blue line
 * along each normal of the MeshFilter's shared mesh, as each display flag allows.
 */
using UnityEngine;

public class MeshVisualizer : MonoBehaviour {
    [Header("Vertex")]
    [SerializeField]
    private bool showVertices;

    [Header("Normals")]
    [SerializeField]
    private bool showNormals;

    [SerializeField]
    private float vertexSize = 0.01f;
    [SerializeField]
    private float normalLength = 0.05f;

    private void OnDrawGizmosSelected() {
        MeshFilter meshFilter = GetComponent<MeshFilter>();

        if (meshFilter == null || meshFilter.sharedMesh == null) {
            return;
        }

        Mesh mesh = meshFilter.sharedMesh;

        Vector3 box = new Vector3(vertexSize, vertexSize, vertexSize);

        for (int i = 0; i < mesh.normals.Length; i++) {
            // Places each vertex using position and rotation only, without scale. For example, a
            // vertex at (1, 0, 0) is drawn one unit from the pivot whatever the object's scale.
            Vector3 v = transform.position + transform.rotation * mesh.vertices[i];

            if (showVertices) {
                Gizmos.color = Color.red;
                Gizmos.DrawWireCube(v, box);
            }

            if (showNormals) {

                Gizmos.color = Color.blue;
                Gizmos.DrawLine(v, v + transform.rotation * mesh.normals[i] * normalLength);
            }
        }
    }
}
