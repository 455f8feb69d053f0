/*
 * A singleton front for all GameObjectPoolController children found in Awake. GetPoolable<T>
 * checks the pools in order and takes from the first whose prefab type is exactly T.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour
{
	private static PoolManager instance;
	
	public static PoolManager Instance
	{
		get { return instance; }
	}

	private GameObjectPoolController[] pools;

	private void Awake()
	{
	   instance = this;
	   pools = GetComponentsInChildren<GameObjectPoolController>();
   }

	private void OnDestroy()
	{
	   if (Equals(instance))
	   {
	      instance = null;
	   }
	}

	public T GetPoolable<T>()
	{
	   foreach (GameObjectPoolController pool in pools)
	   {
	      if (pool.IsPoolable<T>())
	      {
             // Casting through object lets the Poolable result convert to the unconstrained T; a
             // null from an empty pool is passed on as it is.
             return (T)(object)pool.GetPoolable();
	      }
	   }
	   
      Debug.LogError("Cannot return poolable for: " + typeof(T).Name);
	   return default(T);
	}
}
