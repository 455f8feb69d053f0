/*
 * Keeps one instance reachable through Instance. For any renderer under a given object whose
 * shared material uses a shader with "Translucent" in its name, it swaps in substituteToShader and
 * sets the material's color to white.
 */
using UnityEngine;

public class MaterialSubstituter : MonoBehaviour {
    private static MaterialSubstituter instance = null;
    [SerializeField]
    private Shader substituteToShader;

    public static MaterialSubstituter Instance {
        get {
            if (instance == null) {
                instance = FindObjectOfType<MaterialSubstituter>();
            }
            return instance;
        }
    }

    /// <summary>
    /// A second copy destroys only this component, not its GameObject.
    /// </summary>
    private void Awake() {
        if (instance != null && !this.Equals(instance)) {
            Destroy(this);
        }
        else {
            instance = this;
        }
    }

    public void Substitute(GameObject obj) {
        foreach (Renderer r in obj.GetComponentsInChildren<Renderer>(true)) {
            Substitute(r);
        }
    }

    /// <summary>
    /// Edits sharedMaterial, so every renderer that shares the material sees the new shader and
    /// color.
    /// </summary>
    private void Substitute(Renderer r) {
        if (r.sharedMaterial != null &&
            r.sharedMaterial.shader != null &&
            r.sharedMaterial.shader.name.Contains("Translucent")) {
            r.sharedMaterial.shader = substituteToShader;
            r.sharedMaterial.color = Color.white;
        }
    }
}
