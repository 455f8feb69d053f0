/*
 * At Start, gives this object a plane 24 units high that follows the screen aspect, e.g. 32 wide
 * at 4:3.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class SpaceBackgroundController : MonoBehaviour {
	public SpaceBackgroundController() {
	}
	
	void Start() {
		float _ratio = (float)Screen.width / (float)Screen.height;
		GetComponent<MeshFilter>().mesh = Utilities.CreatePlaneMesh(24f * _ratio, 24f);
	}
}
