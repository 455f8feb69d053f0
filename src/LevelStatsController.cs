using UnityEngine;

public class LevelStatsController : MonoBehaviour
{
   private static LevelStatsController instance;
   public static LevelStatsController Instance
   {
      get { return instance; }
   }
   
   private int points;
   public int Points
   {
      get { return points; }
   }

   private IUnlockableData lastUnlockedContent;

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

   private void Update()
   {
      if (Input.GetKeyUp(KeyCode.U))
      {
         UnlockContent();
      }

      if (Input.GetKeyUp(KeyCode.I))
      {
         VehicleHandlingController.Instance.StopVehicle(false);
		 UICoinPanelController.Instance.InvokeUnlockPartSequence(lastUnlockedContent);
      }
   }

   public void Init()
   {
      UICoinPanelController.Instance.Init();
      points = 0;
   }
   
   public void Reset()
   {
      points = 0;
   }
   
   public void AddPoint()
   {
      // Points past the cap are ignored, so reaching the cap unlocks only once until Init or Reset
      // sets points back to zero. For example, with NumCoins 5, the fifth call shows coin index 4
      // and unlocks.
      if (points == GeneralDataManager.Instance.NumCoins)
      {
         return;
      }
      
      points++;
      
      UICoinPanelController.Instance.ShowCoin(points-1);

      if (points == GeneralDataManager.Instance.NumCoins)
      {
         UnlockContent();
      }
   }

   public void UnlockContent()
   {
      // When nothing is locked, this returns before the vehicle is stopped.
      if (ContentDataManager.Instance.NumberLockedParts() == 0)
      {
         return;
      }
      
      VehicleHandlingController.Instance.StopVehicle(false);

      IUnlockableData unlockableData = ContentDataManager.Instance.UnlockContent();
	  lastUnlockedContent = unlockableData;
      UICoinPanelController.Instance.InvokeUnlockPartSequence(unlockableData);
   }
}
