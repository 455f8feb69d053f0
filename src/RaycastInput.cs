/*
 * For each touch that ends this frame, casts a ray from the touch point through myCamera, or
 * through Camera.main when myCamera is not set. The ray reaches up to 150 units and checks only
 * layerMask. If the hit object has an IRaycastReceiver component, its OnRaycastHit is called.
 */
using UnityEngine;

public class RaycastInput : MonoBehaviour
{
   [SerializeField] private Camera myCamera;
   [SerializeField] private LayerMask layerMask = new LayerMask();

   private void Update()
   {
      for (int i = 0; i < Input.touchCount; i++)
      {
	     Touch touch = Input.GetTouch(i);
         if (touch.phase == TouchPhase.Ended)
         {
		    DoCheckInput(touch.position);
		 }
      }
   }

   private void DoCheckInput(Vector2 screenPosition)
   {
      Camera checkCamera = myCamera;
      if (myCamera == null)
      {
         checkCamera = Camera.main;
      }

      Ray ray = checkCamera.ScreenPointToRay(screenPosition);
      
      RaycastHit hit;
      if (Physics.Raycast(ray, out hit, 150, layerMask.value))
      {
         // Only components on the hit transform itself are searched, not its parents or children.
         IRaycastReceiver rayReceiver = (IRaycastReceiver) hit.transform.GetComponent(typeof (IRaycastReceiver));
         if (rayReceiver != null)
         {
            rayReceiver.OnRaycastHit();
         }
      }
	}
}
