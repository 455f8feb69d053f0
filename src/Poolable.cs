/*
 * Base class for pooled objects. The owning pool registers itself through SetGameObjectPool.
 * ReturnToPool cancels pending Invokes and coroutines, hands the object back through
 * PutBackPoolable, then raises OnReturnedToPool. Subclasses define ResetPoolable, which the pool
 * calls when it creates a copy and on every return.
 */
using UnityEngine;

public abstract class Poolable : MonoBehaviour
{
   public delegate void PoolableEventHandler(Poolable poolable);

   [HideInInspector] public Transform transform;
   [HideInInspector] public Rigidbody rigidbody;
   [HideInInspector] public bool isInPool;
   [HideInInspector] public Vector3 poolPosition;

   private GameObjectPoolController gameObjectPool;
   
   public event PoolableEventHandler OnReturnedToPool;
   
   public void SetGameObjectPool(GameObjectPoolController gameObjectPool)
   {
      this.gameObjectPool = gameObjectPool;
   }
      
   public virtual void ReturnToPool()
   {
      CancelInvoke();
      StopAllCoroutines();
      
      gameObjectPool.PutBackPoolable(this);

      if (OnReturnedToPool != null)
      {
         OnReturnedToPool(this);
      }
   }
   
   public abstract void ResetPoolable();
}
