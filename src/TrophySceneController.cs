/*
 * Switches the trophy background camera as a singleton. Awake disables the camera, Init enables it
 * and Disable turns it off again.
 */
using UnityEngine;

public class TrophySceneController : MonoBehaviour
{
   private static TrophySceneController instance;
   public static TrophySceneController Instance
   {
      get { return instance; }
   }

   [SerializeField] private Camera cameraTrophyBackground;

   private void Awake()
   {
      instance = this;
      Disable();
   }

   private void OnDestroy()
   {
      if (Equals(instance))
      {
         instance = null;
      }
   }

   public void Init()
   {
      cameraTrophyBackground.enabled = true;
   }

   public void Disable()
   {
      cameraTrophyBackground.enabled = false;
   }
}
