using UnityEngine;
using System.Collections;

/// <summary>
/// Places coins along the track spline, choosing chained coin structures and snapping each coin to
/// the ground by a downward ray.
/// </summary>
public class CoinSpawner : MonoBehaviour {
	#region Public members
	public static CoinSpawner Instance { get; private set; }
	#endregion

	#region Serialize variables
	[SerializeField]
	private CoinController coinPrefab;
	[SerializeField]
	private LayerMask layerMask = new LayerMask();

	[Header("Coin variables")]
	[SerializeField]
	private int numberOfCoins = 8;
	[SerializeField]
	private float distanceBetweenCoins = .005f;
	#endregion

	#region Private members
	private CoinController[] coins = new CoinController[0];
	private CoinStructure[] structures = new CoinStructure[0];
	#endregion

	#region Monobehaviour messages
	void Awake() {
		// We only want one instance of this
		if (Instance != null && !Equals(Instance)) {
			Destroy(this);
			return;
		}

		Instance = this;
	
		// Retrive all structures in the scene
		structures = GetComponentsInChildren<CoinStructure>();
	}

	void OnDestroy() {
		if (Equals(Instance)) {
			Instance = null;
		}
	}

	void Update() {
		// TESTING
		if (Input.GetKeyUp(KeyCode.L)) {
			Instance.Init(VehicleController.Instance);	
		}
	}
	#endregion

	#region Public methods and properties
	public void Init(VehicleController vehicleController) {		
		// Create coins
		CreateCoins();
    }
	#endregion
	
	#region Coin creation
	private void CreateCoins() {
		// Clear previous coins if any
		Clear();
		
		// Create the new coins
		ArrayList arrayList = new ArrayList();
		
		// The amount of time we jump each coin on the curve
		float coinTimeStep = 1f / numberOfCoins;
		
		// Start at the first coin
		float time = coinTimeStep;
		
		// We need a ray cast that goes up from the curve position so that
		// we can determine if we are straying from the track.
		Vector3 rayOffset = new Vector3(0, 100, 0);
		Vector2 direction = new Vector3(0, -1, 0);;
		
		GoSpline spline = TrackBuilderController.Instance.Spline;
		
		bool isSceneObject = false;
		
		// Retrive the valid spawner prefabs
		CoinStructure[] validCoinStructures = GetValidCoinStructures();
		if (validCoinStructures.Length == 0) {
			// No valid spawner plane prefabs, stop spawning
			return;
		}
		
		CoinStructure previousSpawner = null;
		
		for (int i = 0; i < numberOfCoins - 1; i++) {
			// Retrieve the spawner prefab, it can be the default one or one defined as a part of the scene
			CoinStructure coinStructure = GetNextCoinStructure(validCoinStructures, spline, ref time, previousSpawner, out isSceneObject);
			
			if (coinStructure != null) {	
				foreach (Vector2 position in coinStructure.GetPositions(distanceBetweenCoins)) {	
					// Skip coin if outside the track
					if (time + position.x < 0 || time + position.x > 1) {
						continue;
					}
					
					// Position from the prefab
					// Retrieve the origin position
					Vector3 point = spline.getPointOnPath(time + position.x);
					// Get the direction and origin for the ray
					Ray ray = new Ray(point + rayOffset, direction);
					
					RaycastHit hitInfo;
					// The ray starts 100 above the path and reaches 200, so ground within 100
					// either side is found; coins with no hit are skipped.
					if (!Physics.Raycast(ray, out hitInfo, rayOffset.y * 2, layerMask)) {
						continue;
					}
					
					point = hitInfo.point;
					
					// Account for scene objects
					if (isSceneObject) {
						// Ignore the curve coords and use the object height
						point.y = coinStructure.transform.position.y;
					}
					
					// Add the offset from the structure
					point.y += position.y;
					
					// Store the coins
					arrayList.Add(SpawnCoin(point));
				}
				// Store the current spawner as the previous one
				previousSpawner = coinStructure;
			}
			// Move time ahead
			time += coinTimeStep;
		}
		
		coins = (CoinController[])arrayList.ToArray(typeof(CoinController));
	}

	/// <summary>
	/// Prefers a structure belonging to the track piece under time t, and then moves t to the spot
	/// on the spline nearest that structure.
	/// </summary>
	private CoinStructure GetNextCoinStructure(CoinStructure[] valid, GoSpline spline, ref float t, CoinStructure previous, out bool isSceneObject) {
		Vector3 offset = new Vector3(0, 100, 0);
		Vector2 direction = new Vector3(0, -1, 0);;
		Vector3 point = spline.getPointOnPath(t);
		RaycastHit hitInfo;
		if (Physics.Raycast(new Ray(point + offset, direction), out hitInfo, 200, layerMask)) {
			// Rayc hit, try the the prefab attached to the scene (title, race, obstacle, ...)
			TrackController trackController = hitInfo.transform.GetComponentInParent<TrackController>();
			if (trackController != null) {
				CoinStructure[] coinStructures = trackController.GetComponentsInChildren<CoinStructure>();
				CoinStructure attachedToSceneStructure = GetValidCoinStructure(coinStructures, previous);
				if (attachedToSceneStructure != null) {
					Vector3 origin = attachedToSceneStructure.transform.position;
					// Only horizontal distance matters when matching the structure to the spline.
					origin.y = 0;
					t = GetClosestTimeOnSpline(spline, t, origin);
					isSceneObject = true;
					return attachedToSceneStructure;
				}
			}
		}
		isSceneObject = false;
		return GetValidCoinStructure(valid, previous);
	}
	
	/// <summary>
	/// Walks forward in steps of 0.001 from the current time and stops once distance starts
	/// growing, so it finds the first local minimum ahead, never behind.
	/// </summary>
	private float GetClosestTimeOnSpline(GoSpline spline, float current, Vector3 point) {
		float t = current;
		float shortestDist = float.MaxValue;
		float intervals = 1 / 1000f;

		while (t < 1f) {
			Vector3 splinePoint = spline.getPointOnPath(t + intervals);
			float pointDist = (splinePoint - point).sqrMagnitude;
			if (pointDist > shortestDist) {
				break;
			}
			shortestDist = pointDist;
			t += intervals;
		}
		return t;
	}
	
	// Returns a random coinstructure prefab from the param with fullfilled requirements
	private CoinStructure GetValidCoinStructure(CoinStructure[] valid, CoinStructure previous) {
		ArrayList arrayList = new ArrayList(valid);
		// Picks randomly and drops rejected candidates, so every structure is tried at most once;
		// null means none fits after the previous one.
		while (arrayList.Count != 0) {
			CoinStructure coinStructure = (CoinStructure)arrayList[Random.Range(0, arrayList.Count)];
			if (coinStructure.IsValidForUsage(previous)) {
				return coinStructure;
			}
			arrayList.Remove(coinStructure);
		}
		return null;
	}
	
	private CoinStructure[] GetValidCoinStructures() {
		ArrayList arrayList = new ArrayList();
		for (int i = 0; i < structures.Length; i++) {
			if (structures[i].IsSupported()) {
				arrayList.Add(structures[i]);
			}
		}
		return (CoinStructure[])arrayList.ToArray(typeof(CoinStructure));
	}

	private CoinController SpawnCoin(Vector3 position) {
		CoinController coin = (CoinController)Instantiate(coinPrefab);
		coin.transform.parent = transform;
		coin.transform.position = position;
		
		return coin;
	}
	#endregion
	
	#region Give coins
	public void GiveCoin(Vector3 position, int count, float delay) {
		StartCoroutine(DoGiveCoin(position, count, delay));
	}
	
	private IEnumerator DoGiveCoin(Vector3 position, int count, float delay) {
		for (int i = 0; i < count; i++) {
			CoinController coin = SpawnCoin(position);
			coin.Retrieve();
			yield return new WaitForSeconds(delay);
		}
	}
	#endregion

	#region Clear
	private void Clear() {
		for (int i = 0; i < coins.Length; i++) {
			if (coins[i] != null) {
				Destroy(coins[i].gameObject);
			}
		}
		
		coins = new CoinController[0];
	}
	#endregion
}
