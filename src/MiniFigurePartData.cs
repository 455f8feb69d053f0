/*
 * Unlock data for one mini-figure part with its meshes and materials; the category comes from the
 * parent object, unlocking is saved through the part manager, and GetGameObject builds a display
 * object.
 */
using UnityEngine;

public class MiniFigurePartData : ISelectorData {
	#region Private members
	[SerializeField]
	private Mesh[] meshes;

	private MiniFigurePartController partController;

	[SerializeField]
	private Material[] materials = new Material[0];
	#endregion

	#region Public methods and properties
	public MiniFigurePartCategoryData.MiniFigCategory Category {
		// The direct parent must carry a MiniFigurePartCategoryData, or this lookup fails.
		get { return transform.parent.GetComponent<MiniFigurePartCategoryData>().Category; }
	}
	public Mesh[] Meshes {
		get { return meshes; }
	}
	public Material[] SharedMaterials {
		get { return materials; }
	}

	public override void Unlock() {
		if (isUnlocked) {
			Debug.LogError("Cannot unlock " + ID + ". Already unlocked.");
			return;
		}
		isUnlocked = true;
		// Saving right after setting the flag writes every part's state through the manager.
		MiniFigurePartDataManager.Instance.Save();
	}

	public GameObject GetGameObject() {
		// We need to create the mini fig manually
		GameObject miniFigurePartsGameObject = new GameObject("Mini fig presenter");
		
		// Materials are indexed by mesh index, so there must be at least as many materials as
		// meshes.
		for (int i = 0; i < meshes.Length; i++) {
			GameObject part = new GameObject();
			MeshFilter meshFilter = part.AddComponent<MeshFilter>();
			meshFilter.mesh = meshes[i];
			
			MeshRenderer meshRenderer = part.AddComponent<MeshRenderer>();
			meshRenderer.material = materials[i];
			
			part.transform.parent = miniFigurePartsGameObject.transform;
			// Every part shares the root's origin, so the meshes stack on one pivot.
			part.transform.localPosition = Vector3.zero;
		}
		
		return miniFigurePartsGameObject;
	}
	#endregion
}
