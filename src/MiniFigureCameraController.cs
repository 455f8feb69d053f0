/*
 * Exposes the last awakened instance as a singleton; its transform is the anchor that
 * CoAnimateToVehicle parents the mini figure to.
 */
using UnityEngine;

public class MiniFigureCameraController : MonoBehaviour
{
   private static MiniFigureCameraController instance;
   public static MiniFigureCameraController Instance
   {
      get { return instance; }
   }

   private void Awake()
   {
      instance = this;
   }

   private void OnDestroy()
   {
      if (Equals(instance))
      {
         instance = null;
      }
   }

}
