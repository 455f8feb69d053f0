using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshFilter))]
public class BackgroundSpriteController : MonoBehaviour {
	public string materialName;
	
	/// <summary>
	/// Local position captured in Awake. Unload resets the position to zero and Init puts this
	/// value back.
	/// </summary>
	Vector3 orgPosition;
		
	public BackgroundSpriteController() {
	}
	
	public void Init() {		
		// The plane is 32x24 world units and centred on the object. It replaces the last Init's
		// plane, which is destroyed.
		Destroy(GetComponent<MeshFilter>().mesh);
		GetComponent<MeshFilter>().mesh = Utilities.CreatePlaneMesh(32, 24);
		renderer.material = Resources.Load("MenuBackgrounds/" + materialName, typeof(Material)) as Material;
		
		// Make sure we dont have any positionoffset
		transform.localPosition = orgPosition;
	}
	public void Unload() {
		renderer.material = null;
		transform.localPosition = Vector3.zero;
	}
	
	void Awake() {
		orgPosition = transform.localPosition;
	}
}
