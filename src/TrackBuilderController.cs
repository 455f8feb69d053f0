/*
 * Builds the course whenever a vehicle is built. It takes the pieces the vehicle's chassis type
 * allows, trims them to a size budget, and orders them at random while honouring each piece's
 * disallowed predecessors. It then lays them end to end along local x, adds middleground tiles and
 * one background, and builds a GoSpline through every piece's nodes, which other code reads
 * through Spline. Each rebuild destroys the previous pieces and background, and in-course trophies
 * are refreshed after every vehicle build.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TrackBuilderController : MonoBehaviour
{
	/// <summary>
	/// Set by the latest Awake; OnDestroy clears it only while it still points at this object.
	/// </summary>
	private static TrackBuilderController instance;

	[SerializeField] private GameObject backgroundPrefab;
	[SerializeField] private TrackController startTrackPrefab;
	[SerializeField] private TrackController endTrackPrefab;
	/// <summary>
	/// Candidate middle pieces; UpdateTracksAvailability replaces this array with its filtered
	/// subset, so filtering adds up across calls.
	/// </summary>
	[SerializeField] private TrackController[] trackPartPrefabs;

	[SerializeField] private TrackMiddleground middleground;

	/// <summary>
	/// Instantiated pieces in course order; null before the first CreateTracks, which checks that
	/// to decide whether anything must be destroyed.
	/// </summary>
	private TrackController[] trackParts;
	private GameObject[] backgrounds;
	private GameObject backgroundParentObj;

	private GoSpline spline;

	/// <summary>
	/// Budget in TrackLength units, counting the start and end pieces too, enforced by
	/// RemoveRandomTracks.
	/// </summary>
	[Range(2, 20)]
	[SerializeField] private int maximumNumberOfElements = 14;
	/// <summary>
	/// Cap on the number of pieces whose TrackLength is 2.
	/// </summary>
	[Range(1, 5)]
	[SerializeField] private int maximumNumberOfDoubleElements = 2;

	#region Properties

	public static TrackBuilderController Instance
	{
		get
		{
			return TrackBuilderController.instance;
		}
	}

	public GoSpline Spline
	{
		get
		{
			return spline;
		}
	}

	#endregion

	#region MonoBehaviour

	private void Awake()
	{
		TrackBuilderController.instance = this;
	}

	private void Start()
	{
		// Every vehicle build triggers a full rebuild through OnVehicleBuild.
		VehicleBuilderController.Instance.OnVehicleBuild += OnVehicleBuild;
	}

	private void OnDestroy()
	{
		if(this.Equals(TrackBuilderController.instance))
		{
			TrackBuilderController.instance = null;
		}
	}

	#endregion

	#region Visible Methods

	public void UpdateTracksAvailability()
	{
		// Update paths available
		ArrayList availableTracks = new ArrayList();
		for(int i = 0; i < trackPartPrefabs.Length; i++)
		{
			if(TrackDataManager.Instance.IsAvailable(trackPartPrefabs[i]))
			{
				availableTracks.Add(trackPartPrefabs[i]);
			}
		}
		trackPartPrefabs = (TrackController[])availableTracks.ToArray(typeof(TrackController));

		// Frees assets that nothing references any more, which can include prefabs just dropped
		// from the list.
		Resources.UnloadUnusedAssets();

		// Re-create tracks
		CreateTracks(EChasisType.All);
	}

	private void OnVehicleBuild()
	{
		CreateTracks(VehicleController.Instance.GetLevelType());

		// In-course trophies are hidden when locked or barred by the vehicle's parts.
		foreach(InGameTrophyController trophy in GetComponentsInChildren<InGameTrophyController>())
		{
			trophy.UpdateTrophy();
		}
	}

	#endregion

	#region Hidden Methods

	/// <summary>
	/// Steps run in a fixed order (filter, trim, shuffle, place). Trimming and shuffling rely on
	/// start and end sitting at the first and last index, and the spline is read only after every
	/// piece is in its final place.
	/// </summary>
	private void CreateTracks(EChasisType chasisType)
	{
		// Remove old tracks
		if(trackParts != null)
		{
			for(int i = 0; i < trackParts.Length; i++)
			{
				Object.Destroy(trackParts[i].gameObject);
			}

			for(int i = 0; i < backgrounds.Length; i++)
			{
				Object.Destroy(backgrounds[i]);
			}
			Object.Destroy(backgroundParentObj);

			backgrounds = null;
			trackParts = null;
		}

		float nextPosition = 0;

		TrackController[] allowedTracks = GetAllowedTracks(chasisType);
		allowedTracks = RemoveRandomTracks(allowedTracks);
		allowedTracks = Shuffle(allowedTracks);
		trackParts = new TrackController[allowedTracks.Length];

		for(int i = 0; i < allowedTracks.Length; i++)
		{
			// Setup track controller
			TrackController track = (TrackController)Object.Instantiate(allowedTracks[i]);
			track.transform.parent = transform;
			track.transform.localPosition = Vector3.right * nextPosition;
			// Each piece starts where the previous one ends, less 0.05 units of overlap; with
			// lengths 50 and 100 the x positions are 0, 49.95, then 149.9 for a third piece.
			nextPosition += track.GetTrackLength() - 0.05f;

			// Tiles go under markers inside this piece, so they move with it.
			middleground.Create(track);

			trackParts[i] = track;
		}

		// Instantiate background
		backgroundParentObj = new GameObject("Backgrounds");
		backgroundParentObj.transform.parent = transform;
		backgroundParentObj.transform.localRotation = Quaternion.identity;
		backgroundParentObj.transform.localPosition = new Vector3(-50, -75, 200);

		GameObject background = (GameObject)Object.Instantiate(backgroundPrefab);
		background.transform.parent = backgroundParentObj.transform;
		background.transform.localPosition = new Vector3(-100, 0, 0);

		backgrounds = new GameObject[] { background };

		// Instantiate spline
		List<Vector3> nodeList = new List<Vector3>();
		// GetNodePositions returns world positions, so this must follow the placement loop; nodes
		// are joined in course order.
		for(int i = 0; i < trackParts.Length; i++)
		{
			nodeList.AddRange(trackParts[i].GetNodePositions());
		}

		spline = new GoSpline(nodeList, false);
		spline.buildPath();
	}

	/// <summary>
	/// Sums GetTrackLength over the pieces, at 50 units per TrackLength unit.
	/// </summary>
	private float GetTrackLength(TrackController[] tracks)
	{
		float result = 0;
		for(int i = 0; i < tracks.Length; i++)
		{
			result += tracks[i].GetTrackLength();
		}

		return result;
	}

	/// <summary>
	/// The start prefab always comes first and the end prefab always last, around the middle pieces
	/// whose ChasisTypesAllowed covers the given type.
	/// </summary>
	private TrackController[] GetAllowedTracks(EChasisType type)
	{
		ArrayList result = new ArrayList();
		result.Add(startTrackPrefab);
		for(int i = 0; i < trackPartPrefabs.Length; i++)
		{
			TrackController trackPrefab = trackPartPrefabs[i];
			if(trackPrefab.ChasisTypesAllowed.ContainsMask(type))
			{
				result.Add(trackPrefab);
			}
		}
		result.Add(endTrackPrefab);

		return (TrackController[])result.ToArray(typeof(TrackController));
	}

	/// <summary>
	/// Randomises the order, then checks each piece from index 2 up to the one before the end
	/// against its predecessor; on the first bad pair it reshuffles and checks again.
	/// </summary>
	private TrackController[] Shuffle(TrackController[] trackPrefabList)
	{
		FFTools.Shuffle(trackPrefabList, 1, trackPrefabList.Length-1);

		bool failedRandom = true;
		// At most 10 passes; if every pass finds a bad pair, the last shuffled order is returned
		// as it is.
		int tryCounter = 10;

		while(failedRandom)
		{
			failedRandom = false;
			tryCounter--;

			for(int i = 2; i < trackPrefabList.Length-1; i++)
			{
				TrackController current = trackPrefabList[i];
				if(!current.IsValidPreviousElement(trackPrefabList[i-1]))
				{
					FFTools.Shuffle(trackPrefabList, 1, trackPrefabList.Length-1);
					failedRandom = true;
					break;
				}
			}

			if(tryCounter == 0)
			{
				break;
			}
		}

		return trackPrefabList;
	}

	/// <summary>
	/// Drops random pieces until the doubles fit maximumNumberOfDoubleElements and the total
	/// TrackLength fits maximumNumberOfElements.
	/// </summary>
	private TrackController[] RemoveRandomTracks(TrackController[] trackPrefabList)
	{
		ArrayList resultList = new ArrayList(trackPrefabList);

		// Count length and double tracks
		int length = 0;
		int doubleTracks = 0;

		for(int i = 0; i < trackPrefabList.Length; i++)
		{
			TrackController trackPrefab = trackPrefabList[i];
			length += trackPrefab.TrackLength;

			if(trackPrefab.TrackLength == 2)
			{
				doubleTracks++;
			}
		}

		// Remove random double tracks
		while(doubleTracks > maximumNumberOfDoubleElements)
		{
			// Picks the n-th double counted back from the end; with 3 doubles, n is 1, 2 or 3, and
			// n = 1 is the last double in the list.
			int pickedItem = Random.Range(1, doubleTracks + 1);

			for(int i = resultList.Count - 1; i >= 0; i--)
			{
				TrackController trackPrefab = (TrackController)resultList[i];
				if(trackPrefab.TrackLength != 2)
				{
					continue;
				}

				pickedItem--;
				if(pickedItem == 0)
				{
					// A double at the last index is kept, and the while loop draws again.
					if(i != resultList.Count - 1)
					{
						resultList.RemoveAt(i);
						doubleTracks--;
						length -= 2;
					}
					break;
				}
			}
		}

		// Remove random tracks
		while(length > maximumNumberOfElements)
		{
			// Random.Range with ints excludes the upper bound, so the index runs from 1 to Count-2
			// and never picks the start at 0.
			int itemToRemove = Random.Range(1, resultList.Count - 1);

			if(itemToRemove != resultList.Count - 1)
			{
				length -= ((TrackController)resultList[itemToRemove]).TrackLength;
				resultList.RemoveAt(itemToRemove);
			}
		}

		return (TrackController[])resultList.ToArray(typeof(TrackController));
	}

	#endregion

	#region DebugCode

	/// <summary>
	/// Editor view of the built spline as about 100 straight segments, sampled in steps of 0.01.
	/// </summary>
	private void OnDrawGizmos()
	{
		if(spline == null)
		{
			return;
		}

		// Draw debug track lines
		Vector3 prev = spline.getPointOnPath(0);

		for(float f = 0.01f; f < 1; f += 0.01f)
		{
			Vector3 next = spline.getPointOnPath(f);
			Gizmos.DrawLine(prev, next);
			prev = next;
		}
	}

	#endregion
}
