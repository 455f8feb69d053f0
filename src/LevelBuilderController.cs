/*
 * Builds a level from left to right: a start piece, the track prefabs in shuffled order and an end
 * piece are laid edge to edge from the left screen border, the goal is placed where the track
 * ends, and one more end piece follows it. Coins are then dropped onto the ground by raycasts, and
 * a marker is placed for each unlocked trophy. Every spawned object is kept in a list so that
 * DestroyLevel can remove the whole level.
 */
using UnityEngine;
using System.Collections;

public class LevelBuilderController : MonoBehaviour {

	public GameObject startEndTrack;
	
	public GameObject[] trackPrefabs;
	public GameObject[] buildPuzzlePrefabs;
	public GameObject roadBlockPrefab;
	
	public GameObject goalPrefab;
	
	public GameObject legoCoinPrefab;
	public string ingameTrophyPrefabName;
	
	public GameObject ingameTrophyLayer;
	
	public float gapLength;
	public float distBetweenCoins;
	public float startCoinX;
	
	private float currentLevelPosition;
	
	private ArrayList levelSegments = new ArrayList();
	
	private ArrayList legoCoins = new ArrayList();
	private ArrayList ingameTrophies = new ArrayList();
	
	public float BuildLevel()
	{
		ArrayList trackPrefabArray = new ArrayList();
		foreach (GameObject prefab in trackPrefabs)
			trackPrefabArray.Add(prefab);
		
		Utilities.ShuffleArray(trackPrefabArray);
		
		levelSegments = new ArrayList();
		currentLevelPosition = DisplayInfo.worldBorders.xMin;
		
		// start position
		currentLevelPosition += AddGround(startEndTrack);
		
		foreach (GameObject trackPrefab in trackPrefabArray)
			currentLevelPosition += AddGround(trackPrefab);
		
		currentLevelPosition += AddGround(startEndTrack);
		
		// goal
		PlaceLevelSegment(goalPrefab, currentLevelPosition);
		
		AddGround(startEndTrack);
		
		InsertLegoCoins();
		InsertIngameTrophies();
		
		// Returns the goal's x position; the piece placed after the goal does not move it.
		return currentLevelPosition;
	}
	
	public void DestroyLevel()
	{
		foreach (GameObject levelSegmentGameObject in levelSegments)
			Destroy(levelSegmentGameObject);
		
		foreach (GameObject coinGameObject in legoCoins)
			Destroy(coinGameObject);
		
		foreach (GameObject trophyGameObject in ingameTrophies)
			Destroy(trophyGameObject);
		
		levelSegments.Clear();
		legoCoins.Clear();
		ingameTrophies.Clear();
	}
	
	void Awake()
	{
		// On iPad the whole level is lowered by 2 units.
		if (Utilities.IsIpad())
			transform.localPosition += Vector3.down * 2f;
	}
	
	/// <summary>
	/// Places the segment at the current position and returns how far to advance: the width of its
	/// widest renderer, less 0.1. Example: a widest renderer of 12 advances 11.9.
	/// </summary>
	private float AddGround(GameObject trackPrefab)
	{
		GameObject trackGameObject = PlaceLevelSegment(trackPrefab, currentLevelPosition);
		
		float biggestX = 0f;
		Renderer[] sprites = trackGameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer sprite in sprites)
			biggestX = Mathf.Max(sprite.bounds.size.x, biggestX);

		return biggestX - 0.1f; // bleeding! Because of this, we have to make sure that ground setup is not too long
	}
	
	private void AddGoal(LevelSegmentData levelSegmentData)
	{
		if (levelSegmentData.TaskType != LevelSegmentTaskType.Goal) return;
		
		PlaceLevelSegment(goalPrefab, currentLevelPosition);
	}
	
	private GameObject PlaceLevelSegment(GameObject levelSegmentPrefab, float postition)
	{
		GameObject levelSegmentGameObject = Instantiate(levelSegmentPrefab) as GameObject;
		
		levelSegmentGameObject.transform.parent = this.transform;
		levelSegmentGameObject.transform.localPosition = Vector3.right * postition; 
		
		levelSegments.Add(levelSegmentGameObject);
		
		return levelSegmentGameObject;
	}
	
	private void InsertLegoCoins()
	{
		// One coin per distBetweenCoins from startCoinX to the goal; for example, goal 200, start
		// 10 and spacing 15 give floor(12.67) = 12 coins at x 10, 25, ..., 175.
		int coinCount = Mathf.FloorToInt((currentLevelPosition - startCoinX) / distBetweenCoins);
		legoCoins = new ArrayList(coinCount);

		// settings
		LegacyVehicleController vehicleController = FindObjectOfType(typeof(LegacyVehicleController)) as LegacyVehicleController;
		bool isJumpEnabled = vehicleController.settings.IsJumpEnabled;
		bool isFlyEnabled = vehicleController.settings.IsFlyEnabled;
		
		int groundRaycastingLayer = 1 << LayerMask.NameToLayer("Ground");
		
		for (int i=0; i < coinCount; i++)
		{
			GameObject coinGameObject = Instantiate(legoCoinPrefab) as GameObject;
			coinGameObject.transform.parent = this.transform;
			
			// Positioning
			Ray ray = new Ray(new Vector3(startCoinX + i * distBetweenCoins, DisplayInfo.worldBorders.yMax, 0f), Vector3.down);
			RaycastHit hit;
			// The ray starts at the top of the screen, reaches one screen height down and hits
			// only the Ground layer; a coin with no hit keeps the position Instantiate gave it.
			if (Physics.Raycast(ray, out hit, DisplayInfo.worldBorders.height, groundRaycastingLayer))
			{
				coinGameObject.transform.position = hit.point + Vector3.up * 3f; 
				
				// Coins float 3 units above the ground; flying vehicles add 0 to 24 more, and
				// jumping ones add 0 to 7 to about 70% of the coins.
				if (isFlyEnabled)
					coinGameObject.transform.position += Vector3.up * Random.Range(0, 25);
				else if (isJumpEnabled && Random.value > 0.3f)
					coinGameObject.transform.position += Vector3.up * Random.Range(0, 8);
			}

			legoCoins.Add(coinGameObject);
		}
	}
	
	private void InsertIngameTrophies()
	{
		// load
		TrophyDataManager trophyDataManager = FindObjectOfType(typeof(TrophyDataManager)) as TrophyDataManager;
		GameObject ingameTrophyPrefab = Resources.Load("Trophies/"+ingameTrophyPrefabName, typeof(GameObject)) as GameObject;
		
		ingameTrophies = new ArrayList();
		
		// go through all trophies
		foreach (TrophyData trophyData in trophyDataManager.trophyData)
		{
			if (trophyData.IsUnlocked)
			{
				GameObject ingameTrophyGameObject = Instantiate(ingameTrophyPrefab) as GameObject;
				ingameTrophyGameObject.transform.parent = ingameTrophyLayer.transform;
				// Each marker sits 2 units above the trophy's landscape position and 0.1 towards
				// negative z, under ingameTrophyLayer rather than this object.
				ingameTrophyGameObject.transform.localPosition =
					trophyData.TrophyLandscapePosition + Vector3.up * 2f + Vector3.back * 0.1f;
				
				tk2dSprite ingameTrophySprite = ingameTrophyGameObject.GetComponent<tk2dSprite>();
				ingameTrophySprite.spriteId = ingameTrophySprite.GetSpriteIdByName(trophyData.IngameSpriteName);
				
				ingameTrophies.Add(ingameTrophyGameObject);
			}
		}
	}
}
