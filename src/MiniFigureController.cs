/*
 * Dresses a mini figure from an array of part data and animates it from the garage into the
 * vehicle's driver seat. Init looks up the Hat, Head, Body and Legs entries by category, passes
 * their meshes and shared materials to the MiniFigureDresserController on this object, then
 * substitutes materials on the whole object. CoAnimateToGarage drops the figure in from above the
 * garage marker. CoAnimateToVehicle hops it to the camera anchor, waves, flies it along a spline
 * into the driver seat, combines meshes and spawns a pooled assemble effect. Each Go tween is
 * followed by a WaitForSeconds of about its length, because the coroutine does not wait on the
 * tween itself.
 */
using UnityEngine;
using System.Collections;

public class MiniFigureController : MonoBehaviour
{
   public delegate void EventHandler();

   private static MiniFigureController instance;
   public static MiniFigureController Instance
   {
      get { return instance; }
   }
   
   private MiniFigureDresserController dresser;
   private MiniFigurePartData[] partDataArray;
   
   [SerializeField] private MeshCombine[] partsToCombine = new MeshCombine[0];

   private void Awake()
   {
      instance = this;
      // The dresser must sit on this same GameObject, because Init uses it.
      dresser = GetComponent<MiniFigureDresserController>();
   }

   private void OnDestroy()
   {
      if (Equals(instance))
      {
         instance = null;
      }
   }

	public void Init(MiniFigurePartData[] miniFigurePartData)
	{
      partDataArray = miniFigurePartData;

      // All four categories must be present. GetPartData returns null for a missing one, and
      // reading Meshes from null throws.
      MiniFigurePartData partData = GetPartData(MiniFigurePartCategoryData.MiniFigCategory.Hat);
      dresser.SetHat(partData.Meshes, partData.SharedMaterials);

      partData = GetPartData(MiniFigurePartCategoryData.MiniFigCategory.Head);
      dresser.SetFace(partData.Meshes, partData.SharedMaterials);

      partData = GetPartData(MiniFigurePartCategoryData.MiniFigCategory.Body);
      dresser.SetBody(partData.Meshes, partData.SharedMaterials);

      partData = GetPartData(MiniFigurePartCategoryData.MiniFigCategory.Legs);
      dresser.SetLegs(partData.Meshes, partData.SharedMaterials);
      
      MaterialSubstituter.Instance.Substitute(gameObject);
   }

   private MiniFigurePartData GetPartData(MiniFigurePartCategoryData.MiniFigCategory category)
   {
      // A linear search that returns the first match, so any later entries with the same category
      // are ignored.
      for (int i = 0; i < partDataArray.Length; i++)
      {
         if (partDataArray[i].Category == category)
         {
            return partDataArray[i];
         }
      }

      Debug.LogError("Cannot find Mini Figure part for category: " + category);
      return null;
   }

   public IEnumerator CoAnimateToGarage()
	{
      Transform garagePosition = MiniFigureGaragePosition.Instance.transform;
      transform.parent = garagePosition;
      // Starts 15 units above the garage marker, then tweens down to the marker's origin over 0.6
      // seconds.
      transform.localPosition = Vector3.up * 15;
      transform.localRotation = Quaternion.identity;

      Go.to(transform, 0.6f, new GoTweenConfig().localPosition(Vector3.zero, false)
         .setEaseType(GoEaseType.Linear));
      yield return new WaitForSeconds(0.6f);
      // Detached after the drop so it stays where it landed in world space.
      transform.parent = null;
   }

   public IEnumerator CoAnimateToVehicle()
   {
      Transform garagePosition = MiniFigureGaragePosition.Instance.transform;
      transform.parent = garagePosition;
      
      // (0.15, 0.8, 0) normalized and scaled by 20 is about (3.69, 19.66, 0), a hop mostly upward.
      // The 0.35 second wait outlasts the 0.3 second tween.
      Go.to(transform, 0.3f, new GoTweenConfig().localPosition(new Vector3(0.15f, 0.8f, 0f).normalized * 20, false)
               .setEaseType(GoEaseType.QuadOut));
      yield return new WaitForSeconds(0.35f);
      
      // Moves to 10 units above the camera anchor, tilted -10 degrees about x, then springs to the
      // anchor's origin with ElasticOut over one second.
      transform.parent = MiniFigureCameraController.Instance.transform;
      transform.localPosition = Vector3.up * 10f;
      transform.localRotation = Quaternion.Euler(-10, 0, 0);

      Go.to(transform, 1, new GoTweenConfig().localPosition(Vector3.zero, false)
               .setEaseType(GoEaseType.ElasticOut));
      yield return new WaitForSeconds(1);

      MiniFigureAnimationController.Instance.PlayAnimation("Wave");
      SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Greeting);
      yield return new WaitForSeconds(1.2f);
      MiniFigureAnimationController.Instance.PlayAnimation("Default");
      
      // Setting parent keeps the world position, so the spline below starts where the figure
      // currently is.
      VehicleDriverSeatController driverSeatController = VehicleController.Instance.GetComponentInChildren<VehicleDriverSeatController>();
      transform.parent = driverSeatController.transform;

      // In the middle point the transform.position terms cancel, leaving the seat position raised
      // 20 units. The path therefore arcs up over the seat and comes down into it.
      GoSpline spline = new GoSpline(
         new Vector3[]
         {
            transform.position,
            driverSeatController.transform.position - transform.position + Vector3.up * 20 + transform.position,
            driverSeatController.transform.position
         });

      Go.to(transform, 0.6f, new GoTweenConfig()
         .positionPath(spline)
         .localRotation(Quaternion.Euler(90,0,0), false)
         .setEaseType(GoEaseType.CircOut));
      // Sitting starts halfway through the 0.6 second flight, and the second 0.3 second wait
      // covers the rest of it.
      yield return new WaitForSeconds(0.3f);
      
      MiniFigureAnimationController.Instance.PlayAnimation("SitDown");
      yield return new WaitForSeconds(0.3f);

      for (int i = 0; i < partsToCombine.Length; i++)
      {
         partsToCombine[i].Combine();
      }

      // Snaps to the seat's origin, which is the end point of the spline.
      transform.localPosition = Vector3.zero;

      // PoolManager matches pools by exact prefab type, so a pool whose prefab is an
      // AssembleEffectController must exist.
      AssembleEffectController assembleEffect = PoolManager.Instance.GetPoolable<AssembleEffectController>();
      assembleEffect.transform.position = transform.position;
      assembleEffect.Init();
   }
}
