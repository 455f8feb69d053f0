/*
 * Pooled particle effect. Init restores the rotation recorded in Awake, emits 120 particles and
 * returns the effect to the pool after one second. Returning it clears its particles.
 */
using UnityEngine;

public class TrophyPartEffectController : Poolable
{
   private Quaternion defaultRotation;

   public void Init()
   {
      transform.localRotation = defaultRotation;
      particleSystem.Emit(120);
      Invoke("Kill", 1f);
   }
   
   private void Awake()
   {
      defaultRotation = transform.localRotation;
   }
   
   private void Kill()
   {
      ReturnToPool();
   }
   
   public override void ResetPoolable()
   {
      particleSystem.Clear();
   }
}
