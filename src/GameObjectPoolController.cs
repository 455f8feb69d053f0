/*
 * Pre-creates numInPool copies of a Poolable prefab and parks them under this object, spaced along
 * the x axis. GetPoolable hands copies out and PutBackPoolable takes them back. The lists pool
 * (available) and inUse (handed out) split the copies between them, and a copy moves from one list
 * to the other on each call. Init must run once before any other public member because it creates
 * both lists; it runs on Awake, on Start or from the caller, as initOption selects. When pool is
 * empty, onPoolEmpty decides whether to create another copy, force the oldest in-use copy back, or
 * log an error and return null.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPoolController : MonoBehaviour
{
   private enum InitOption
   {
      OnAwake,
      OnCallInit,
      OnStart
   }

   private enum OnPoolEmptyOption
   {
      InstantiateNew,
      Recycle,
      ThrowError
   }

   /// <summary>
   /// Set in Awake to this object's Transform; all parenting and parking below goes through it.
   /// </summary>
   [HideInInspector] public Transform transform;
   
   [SerializeField] private Poolable prefab;
   /// <summary>
   /// Number of copies Init creates, and the starting capacity of both lists.
   /// </summary>
   [SerializeField] private int numInPool;
   [SerializeField] private OnPoolEmptyOption onPoolEmpty;
   [SerializeField] private InitOption initOption;

   /// <summary>
   /// Stops Init from running twice; Clear resets it so Init can rebuild the pool.
   /// </summary>
   private bool isInitialized;
   private List<Poolable> pool;
   private List<Poolable> inUse;

   /// <summary>
   /// pool is null until Init runs, so this needs Init first.
   /// </summary>
   public bool IsPoolEmpty
   {
      get { return pool.Count == 0; }
   }
   
   /////////////////////////////////////////////////////////////
   // Unity methods
   /////////////////////////////////////////////////////////////
   
   private void Awake()
   {
      transform = gameObject.transform;
      // The copies' transform and rigidbody fields are read in InstantiatePoolable, so this prefab
      // setup must come before the OnAwake Init below.
      prefab.transform = prefab.gameObject.transform;
      prefab.rigidbody = prefab.gameObject.rigidbody;
      
      // With OnCallInit neither Awake nor Start calls Init, so the owner must call it.
      if (initOption == InitOption.OnAwake)
      {
         Init();
      }
   }
	
   private void Start()
   {
      if (initOption == InitOption.OnStart)
      {
         Init();
      }
   }

   /////////////////////////////////////////////////////////////
   // Assists methods
   /////////////////////////////////////////////////////////////

	private void CreatePool()
	{
      // Init has already set isInitialized here, so a missing prefab leaves an initialized but
      // empty pool.
      if (prefab == null)
      {
         Debug.LogError("Cannot create pool for: " + gameObject.name + ". Prefab is null.");
         return;
      }

	   for (int i = 0; i < numInPool; i++)
	   {
	      pool.Add(InstantiatePoolable(i));
	   }
   }
   
   /// <summary>
   /// Parks the copy poolID*10 units along x. For example, poolID 3 gives (30, 0, 0). Setting
   /// parent keeps the world transform, so the local scale is saved before reparenting and written
   /// back afterwards to keep the prefab's local scale.
   /// </summary>
   private Poolable InstantiatePoolable(int poolID)
   {
      Poolable poolable = (Poolable) Instantiate(prefab);
      poolable.ResetPoolable();
      poolable.isInPool = true;

      Vector3 originalScale = poolable.transform.localScale;

      poolable.poolPosition = Vector3.right * poolID * 10;
      poolable.transform.parent = transform;

      // This checks the pool object's own Rigidbody. Without one the copy is placed by local
      // position; with one, the copy's rigidbody is moved to this object's parent position plus
      // the offset.
      if (rigidbody == null)
      {
         poolable.transform.localPosition = poolable.poolPosition;
      }
      else
      {
         poolable.rigidbody.position = transform.parent.position + poolable.poolPosition;
      }

      poolable.transform.localScale = originalScale;
      // ReturnToPool later uses this back-reference to call PutBackPoolable.
      poolable.SetGameObjectPool(this);
      return poolable;
   }

   /////////////////////////////////////////////////////////////
   // Public control methods
   /////////////////////////////////////////////////////////////
   
   public void Init()
	{
      if (isInitialized)
      {
         Debug.LogError("Cannot initialize: " + gameObject.name + ". Already initialized");
         return;
      }

      pool = new List<Poolable>(numInPool);
      inUse = new List<Poolable>(numInPool);
      isInitialized = true;
      
      CreatePool();
    }
   
   public void CleanUp()
   {
      // Loops from the end because each base ReturnToPool removes its entry from inUse through
      // PutBackPoolable.
      for (int i = inUse.Count-1; i >= 0; i--)
      {
         inUse[i].ReturnToPool();
      }
   }

   /// <summary>
   /// Destroys every copy in both lists and clears isInitialized, so a later Init builds a new set
   /// of copies.
   /// </summary>
   public void Clear()
   {
      for (int i = 0; i < pool.Count; i++)
      {
         Destroy(pool[i].gameObject);
      }
      
      for (int i = 0; i < inUse.Count; i++)
      {
         Destroy(inUse[i].gameObject);
      }
      
      pool.Clear();
      inUse.Clear();
      isInitialized = false;
   }

   public bool IsPoolable<T>()
   {
      // This is an exact type match: if T is only a base class of the prefab's type, the result is
      // false.
      return prefab.GetType() == typeof(T);
   }
   
   public Poolable GetPoolable()
   {
      if (pool.Count < 1)
      {
         switch (onPoolEmpty)
         {
		    case OnPoolEmptyOption.ThrowError :
               Debug.LogError("Cannot get poolable from: " + gameObject.name + ". Pool is empty.");
               return null;
            
            case OnPoolEmptyOption.InstantiateNew :
               Debug.Log("Instantiated new: " + prefab.name);
               // Every extra copy gets poolID 9999, so all of them park at 99990 along x. The
               // recursive call then takes the new copy from pool.
               pool.Add(InstantiatePoolable(9999));
               return GetPoolable();
            
            case OnPoolEmptyOption.Recycle :
               if (inUse.Count < 1)
               {
                  Debug.LogError("Cannot recycle on " + gameObject.name + ". In use list is empty.");
                  return null;
               }
               // inUse[0] is the copy handed out longest ago. ReturnToPool moves it back into
               // pool, so the recursive call hands it out again.
               Poolable poolable = inUse[0];
               poolable.ReturnToPool();
               return GetPoolable();
            default :
               Debug.LogError("Unknown onPoolEmptyOption on pool: " + gameObject.name);
               return null;
         }
      }
      
      // Taking from the front and appending to inUse keeps inUse ordered oldest first, and Recycle
      // depends on that order.
      Poolable returnPoolable = pool[0];
      pool.RemoveAt(0);
      inUse.Add(returnPoolable);
      returnPoolable.isInPool = false;
      
      return returnPoolable;
   }
   
   public void PutBackPoolable(Poolable poolable)
   {
      // Refuses objects that are not currently handed out, including a second return of the same
      // copy.
      if (!inUse.Contains(poolable))
      {
         Debug.LogError("Cannot put " + this.name + " back in pool, because poolable is NOT marked as: in use");
         return;
      }

      poolable.isInPool = true;
      poolable.ResetPoolable();
      poolable.transform.parent = transform;
      
      // Places the copy the same way InstantiatePoolable does, and also resets its rotation to
      // identity.
      if (this.rigidbody == null)
      {
         poolable.transform.localPosition = poolable.poolPosition;
		 poolable.transform.localRotation = Quaternion.identity;
      }
      else
      {
	     poolable.rigidbody.position = transform.parent.position + poolable.poolPosition;
		 poolable.rigidbody.rotation = Quaternion.identity;
      }
 
      inUse.Remove(poolable);
      pool.Add(poolable);
   }
   
   public bool IsInPool(Poolable poolable)
   {
      return pool.Contains(poolable);
   }
   
   public Poolable[] GetAllPoolables()
   {
      // Builds a new array with the available copies first, then the in-use ones; changing the
      // array does not change the pool.
      List<Poolable> list = new List<Poolable>();
      foreach (Poolable poolable in pool)
      {
         list.Add(poolable);
      }
      foreach (Poolable inUseObject in inUse)
      {
         list.Add(inUseObject);
      }
      return list.ToArray();
   }
}
