/*
 * Gives a trophy picker row a box collider of the given size and reports its screen position
 * through the UI camera; Init must run before GetScreenPosition.
 */
using UnityEngine;

public class UITrophyPartItemController : MonoBehaviour {

    private Camera uiCamera;
    private BoxCollider boxCollider;

    public Vector3 GetScreenPosition() {
        return uiCamera.WorldToScreenPoint(transform.position);
    }

    public void Init(Camera uiCamera, float width, float height) {
        this.uiCamera = uiCamera;

        boxCollider = GetComponent<BoxCollider>();
        boxCollider.size = new Vector3(width, height, 10.0f);
    }
}
