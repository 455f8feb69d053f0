using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Combined children are placed relative to this object, so it needs its own renderer and filter;
/// CleanUp clears the filter's mesh.
/// </summary>
[RequireComponent(typeof(MeshRenderer))] 
[RequireComponent(typeof(MeshFilter))] 
public class VehicleCombineMeshController : MonoBehaviour
{
	#region private variables

	private MeshFilter[] combinedObjects = new MeshFilter[0];
	
	#endregion

	#region public methods
    
	/// <summary>
	/// Groups every child mesh by shared material, builds one "Combined" child per material, and
	/// destroys leaf sources. Children marked DontCombineController or without a mesh are left
	/// untouched.
	/// </summary>
	public void CombineMesh()
    {
        //~ Get all mesh filters in children and group them as individual combines by material
        Dictionary<Material, List<CombineInstance>> combinedMeshesByMaterial = new Dictionary<Material, List<CombineInstance>>();
		Dictionary<Material, ShadowVariables> shadowVariablesByMaterial = new Dictionary<Material, ShadowVariables>();
		MeshFilter[] sourceMeshesByChildren = GetComponentsInChildren<MeshFilter>();
        for (int i = 0; i < sourceMeshesByChildren.Length; i++)
        {
            MeshFilter meshFilter = sourceMeshesByChildren[i];
            
            //~ don't combine mesh if mesh filter contains 'DontCombineController' component
            if (meshFilter.GetComponent<DontCombineController>() != null || meshFilter.sharedMesh == null)
            {
                // A filter with no mesh would add an empty combine instance, so it is skipped
                // along with opted-out parts.
                continue;   
            }
            
            //~ store original parent so we can restore the hierachy later on
            Transform parent = meshFilter.transform.parent;
            
            //~ reset the parent so we calculate valid world space transform data
            meshFilter.transform.parent = transform;
            
            //~ define combine instance using the mesh filter component
            CombineInstance combineInstance = new CombineInstance();
            combineInstance.mesh = meshFilter.sharedMesh;
            // The matrix uses local values taken while the object is parented directly to this
            // transform, so deeper parts still land in this object's space.
            combineInstance.transform = Matrix4x4.TRS(meshFilter.transform.localPosition, 
                                                      meshFilter.transform.localRotation, 
                                                      meshFilter.transform.localScale);
            
			//~ get material from mesh filter
			Material materialKey = meshFilter.renderer.sharedMaterial;

			//~ create combine instance list by material if not exists
			List<CombineInstance> combineInstanceList = null;
			// The first mesh seen for a material decides the shadow settings for the whole
			// combined group; later meshes with other shadow flags are merged anyway.
			if (!combinedMeshesByMaterial.TryGetValue(materialKey, out combineInstanceList)) 
			{
				combineInstanceList = new List<CombineInstance>();
				combinedMeshesByMaterial.Add(materialKey, combineInstanceList);
				shadowVariablesByMaterial.Add(materialKey, new ShadowVariables(meshFilter.renderer.castShadows, meshFilter.renderer.receiveShadows));
			}
			
			//~ add current combine instance to the list in the material dictionary
			combineInstanceList.Add(combineInstance);
            
            //~ restore original parent
            meshFilter.transform.parent = parent;
            
            //~ destroy
            if (meshFilter.transform.childCount == 0)
            {
                // Only leaf objects are destroyed; an object with children stays so its children
                // keep a parent, and its original renderer is switched off as its mesh is combined.
                Destroy(meshFilter.gameObject);
            }
            else
            {
                meshFilter.renderer.enabled = false;
            }
        }

        combinedObjects = new MeshFilter[combinedMeshesByMaterial.Count];
        int counter = 0;
        
        // Each material gets exactly one entry, so the combinedObjects array is filled completely
        // by this loop.
        foreach (KeyValuePair<Material, List<CombineInstance>> kvPair in combinedMeshesByMaterial)
        {
			//~ define new child gameobject as combined mesh instance
            GameObject combinedMeshInstance = new GameObject("Combined", new Type[] { typeof(MeshFilter), typeof(MeshRenderer) });
            combinedMeshInstance.transform.parent = transform;
            combinedMeshInstance.transform.localPosition 	= Vector3.zero;
            combinedMeshInstance.transform.localRotation 	= Quaternion.identity;
            combinedMeshInstance.transform.localScale 		= Vector3.one;
            combinedMeshInstance.renderer.sharedMaterial 	= kvPair.Key;
			
			ShadowVariables variables = shadowVariablesByMaterial[kvPair.Key];
			combinedMeshInstance.renderer.castShadows 		= variables.castShadows;
			combinedMeshInstance.renderer.receiveShadows 	= variables.receiveShadows;
			
            MeshFilter combinedMeshFilter = combinedMeshInstance.GetComponent<MeshFilter>();
            combinedMeshFilter.sharedMesh = new Mesh();
            // Every instance in a group shares one material, so the default merge into a single
            // submesh is used.
            combinedMeshFilter.sharedMesh.CombineMeshes(kvPair.Value.ToArray());
            
            combinedObjects[counter] = combinedMeshFilter;
            counter++;
        }
		
		// Activation comes last so the object is shown only once the combined children exist.
		transform.gameObject.SetActive(true);
    }

	/// <summary>
	/// Destroys the meshes and objects made by CombineMesh. Source objects destroyed there are not
	/// brought back.
	/// </summary>
	public void CleanUp()
	{
        GetComponent<MeshFilter>().mesh = new Mesh();
        for (int i = 0; i < combinedObjects.Length; i++)
        {
            Destroy(combinedObjects[i].sharedMesh);
            Destroy(combinedObjects[i].gameObject);
        }
        combinedObjects = new MeshFilter[0];
	}
	
	#endregion
	
	//~ ------------------------------------------------------------------------------------------ 
	
	struct ShadowVariables
	{
		public bool receiveShadows;
		public bool castShadows;
		
		public ShadowVariables(bool castShadows, bool receiveShadows)
		{
			this.castShadows 	= castShadows;
			this.receiveShadows = receiveShadows;
		}
	}
}
