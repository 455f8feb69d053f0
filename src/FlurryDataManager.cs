/*
 * Exposes the most recently awakened instance through the static Instance property, and on destroy
 * clears that reference only while it still points at this object.
 */
using UnityEngine;

public class FlurryDataManager : IDataManager 
{
   private static FlurryDataManager instance;
	public static FlurryDataManager Instance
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

   public override void Init()
   {

   }

   public override void Save() 
   {
   }
}
