using UnityEngine;

public static class ResourcesUtility {
    /// <summary>
    /// MeshFilter gets special handling because the asset to unload is the mesh, not the component.
    /// </summary>
    public static void Unload<T>(GameObject obj) where T : Component {
        System.Type type = typeof(T);
        if (type.Equals(typeof(MeshFilter))) {
            UnloadMeshes(obj);
        }
        else {
            UnloadT<T>(obj);
        }
    }

    /// <summary>
    /// Unloads the asset behind every component of type T on obj and its active children: for a
    /// Renderer its material. UnloadAsset rejects components, so any other type is rejected there.
    /// </summary>
    private static void UnloadT<T>(GameObject obj) where T : Component {
        T[] components = obj.GetComponentsInChildren<T>();
        for (int i = 0; i < components.Length; i++) {
            Object asset = components[i] is Renderer ? (components[i] as Renderer).sharedMaterial : (Object)components[i];
            if (asset != null) {
                Resources.UnloadAsset(asset);
            }
        }
    }

    private static void UnloadMeshes(GameObject obj) {
        MeshFilter[] meshFilters = obj.GetComponentsInChildren<MeshFilter>();
        for (int i = 0; i < meshFilters.Length; i++) {
            Mesh mesh = meshFilters[i].sharedMesh;
            if (mesh != null) {
                Resources.UnloadAsset(mesh);
            }
        }
    }
}
