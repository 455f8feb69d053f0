/*
 * Merges the MeshFilters under this object, or under given roots, into one new mesh per shared
 * material, each on a child object named "Combined". Collection recurses through active objects
 * and stops at any other MeshCombine. Objects with a DontCombineController are skipped unless
 * discardDontMeshCombineObjects is set. Source objects without children are destroyed once their
 * mesh has been taken. The created filters are kept in combinedObjects, and their meshes and
 * objects are destroyed before the next combine and when this component goes away.
 */
using UnityEngine;
using System.Collections.Generic;

public class MeshCombine : MonoBehaviour {
    /// <summary>
    /// Shadow flags taken from the first renderer seen for each material and copied onto that
    /// material's combined renderer.
    /// </summary>
    private struct ShadowVariables {
        public bool receiveShadows;
        public bool castShadows;

        public ShadowVariables(bool castShadows, bool receiveShadows) {
            this.castShadows = castShadows;
            this.receiveShadows = receiveShadows;
        }
    }

    [SerializeField]
    private bool autoCombine;
    [SerializeField]
    private bool discardDontMeshCombineObjects;

    /// <summary>
    /// Holds the meshes this component created; they and their objects are destroyed on OnDestroy
    /// and before any recombine.
    /// </summary>
    private MeshFilter[] combinedObjects = new MeshFilter[0];

    private void Start() {
        if (autoCombine) {
            CombineMesh();
        }
    }

    private void OnDestroy() {
        for (int i = 0; i < combinedObjects.Length; i++) {
            Destroy(combinedObjects[i].sharedMesh);
            Destroy(combinedObjects[i].gameObject);
        }
    }

    public void Set(bool discardDontMeshCombineObjects, params GameObject[] objs) {
        Transform[] transforms = new Transform[objs.Length];
        for (int i = 0; i < objs.Length; i++) {
            transforms[i] = objs[i].transform;
        }
        Set(discardDontMeshCombineObjects, transforms);
    }

    /// <summary>
    /// Also overwrites the serialized discard flag, which later calls to Combine keep using.
    /// </summary>
    public void Set(bool discardDontMeshCombineObjects, params Transform[] transforms) {
        this.discardDontMeshCombineObjects = discardDontMeshCombineObjects;

        if (combinedObjects.Length != 0) {
            // Reuses OnDestroy only to free the previously combined meshes and objects before
            // building new ones.
            OnDestroy();
        }
        List<MeshFilter> combinable = new List<MeshFilter>();
        for (int i = 0; i < transforms.Length; i++) {
            DoGetCombinableObjects(transforms[i], combinable);
        }
        CombineMesh(combinable);
    }

    /// <summary>
    /// Frees the previous result, then collects filters from this object's own hierarchy instead of
    /// from given roots.
    /// </summary>
    public void Combine() {
        if (combinedObjects.Length != 0) {
            OnDestroy();
        }
        CombineMesh();
    }

    private void CombineMesh() {
        List<MeshFilter> combinable = new List<MeshFilter>();
        DoGetCombinableObjects(transform, combinable);
        CombineMesh(combinable);
    }

    private void CombineMesh(List<MeshFilter> meshFilters) {
        Dictionary<Material, List<CombineInstance>> combines = new Dictionary<Material, List<CombineInstance>>();
        Dictionary<Material, ShadowVariables> shadowsList = new Dictionary<Material, ShadowVariables>();

        for (int i = 0; i < meshFilters.Count; i++) {
            MeshFilter mf = meshFilters[i];

            if (mf.GetComponent<DontCombineController>() != null && !discardDontMeshCombineObjects) {
                continue;
            }

            if (mf.sharedMesh == null) {
                continue;
            }
            // Temporarily reparents the filter under this object so its local position, rotation
            // and scale are relative to this object. The matrix then places the mesh correctly
            // inside a combined child sitting at this object's origin. The old parent is restored
            // afterwards.
            Transform parent = mf.transform.parent;
            mf.transform.parent = transform;
            CombineInstance ci = new CombineInstance();
            ci.mesh = mf.sharedMesh;

            ci.transform = Matrix4x4.TRS(mf.transform.localPosition, mf.transform.localRotation, mf.transform.localScale);

            Material material = mf.renderer.sharedMaterial;
            List<CombineInstance> combine = null;
            if (!combines.TryGetValue(material, out combine)) {
                combine = new List<CombineInstance>();

                combines.Add(material, combine);
                shadowsList.Add(material, new ShadowVariables(mf.renderer.castShadows, mf.renderer.receiveShadows));
            }
            combine.Add(ci);

            mf.transform.parent = parent;
            // An object with children is kept so its children survive; a childless source is
            // destroyed because its geometry now lives in the combined mesh.
            if (mf.transform.childCount == 0) {
                Destroy(mf.gameObject);
            }
        }

        // One combined child per material. Each sits at local zero with identity rotation, so
        // vertices that are already in this object's space line up with where the sources were.
        combinedObjects = new MeshFilter[combines.Count];
        int id = 0;
        foreach (KeyValuePair<Material, List<CombineInstance>> combine in combines) {
            GameObject go = new GameObject("Combined", typeof(MeshFilter), typeof(MeshRenderer));
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localRotation = Quaternion.identity;
            go.renderer.sharedMaterial = combine.Key;
            go.renderer.castShadows = true;
            go.renderer.receiveShadows = false;

            ShadowVariables shadows = shadowsList[combine.Key];
            go.renderer.castShadows = shadows.castShadows;
            go.renderer.receiveShadows = shadows.receiveShadows;

            MeshFilter mf = go.GetComponent<MeshFilter>();
            mf.sharedMesh = new Mesh();
            mf.sharedMesh.CombineMeshes(combine.Value.ToArray());

            combinedObjects[id] = mf;
            id++;
        }
        transform.gameObject.SetActive(true);
    }

    /// <summary>
    /// Depth-first walk. An inactive object cuts off its whole subtree, and a subtree whose root
    /// carries another MeshCombine is left to that component. The starting transform passes this
    /// check because it compares against this component.
    /// </summary>
    private void DoGetCombinableObjects(Transform t, List<MeshFilter> combinable) {
        MeshCombine meshCombine = t.GetComponent<MeshCombine>();
        if (meshCombine != null && !meshCombine.Equals(this)) {
            return;
        }

        if (!t.gameObject.activeSelf) {
            return;
        }

        MeshFilter meshFilter = t.GetComponent<MeshFilter>();
        if (meshFilter != null) {
            combinable.Add(meshFilter);
        }
        for (int i = 0; i < t.childCount; i++) {
            DoGetCombinableObjects(t.GetChild(i), combinable);
        }
    }
}
