/*
 * Cross-fades named clips on this object's Animation component as a singleton. PlaySmileAndWave
 * plays the Greeting sound and the SmileAndWave clip. When stopAgain is true, it schedules
 * StopSmileAndWave one second later, which clears the flag and fades to SitDown.
 */
using UnityEngine;

public class MiniFigureAnimationController : MonoBehaviour
{
   private static MiniFigureAnimationController instance;
   public static MiniFigureAnimationController Instance
   {
      get { return instance; }
   }

   private bool isSmilingAndWaving;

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

	public void PlayAnimation(string animationName)
	{
      animation.CrossFade(animationName);
   }

   public void PlaySmileAndWave(bool stopAgain)
   {
      // Calls are ignored while already waving. After a call with stopAgain false the flag stays
      // set, so every later call does nothing.
      if (isSmilingAndWaving)
      {
         return;
      }

      SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Greeting);

      isSmilingAndWaving = true;
      animation.CrossFade("SmileAndWave", 0.2f);

      if (stopAgain)
      {
         // Invoke finds the method by its name as a string, so renaming StopSmileAndWave stops
         // this call from finding it.
         Invoke("StopSmileAndWave", 1f);
      }
   }

   private void StopSmileAndWave()
   {
      isSmilingAndWaving = false;
      animation.CrossFade("SitDown", 0.2f);
   }
}
