/*
 * Holds a mini figure prefab as a singleton; InstantiateMiniFigure puts a copy of it into the
 * scene without keeping a reference to it. Init starts a coroutine that only yields for one frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MiniFigureBuilderController : MonoBehaviour
{
   private static MiniFigureBuilderController instance;
   public static MiniFigureBuilderController Instance
   {
      get { return instance; }
   }

   [SerializeField] private MiniFigureController miniFigurePrefab;

   private void Awake()
   {
      instance = this;
   }
   
   private void OnDestroy()
   {
      if(Equals(instance))
      {
         instance = null;
      }
   }

   public void Init()
   {
      StartCoroutine(CoInit());
   }

   private IEnumerator CoInit()
   {
      yield return null;
   }
   
   private void OnItemSelected(ISelectorData data)
   {

   }

   private void OnPartAttached()
   {

   }

	public void InstantiateMiniFigure()
	{
      // The copy's Awake makes it the new MiniFigureController.Instance, and callers reach it
      // through that property.
      Instantiate(miniFigurePrefab);
    }
}
