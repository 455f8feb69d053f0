/*
 * Decorates each laid track piece with a random tile under every TrackMiddlegroundController
 * marker, taking river or plain prefabs according to the marker's flag.
 */
using UnityEngine;

public class TrackMiddleground : MonoBehaviour
{
	[SerializeField] private GameObject[] middleGroundRivers = new GameObject[0];
	[SerializeField] private GameObject[] middleGrounds = new GameObject[0];
	[SerializeField] private Vector3 offset = new Vector3(0, -2.3f, 0);

	/// <summary>
	/// Prefab of the last tile placed, shared by both pools and across calls.
	/// </summary>
	private GameObject last;

	#region Visible Methods

	public void Create(TrackController track)
	{
		foreach(TrackMiddlegroundController tileMarker in track.GetComponentsInChildren<TrackMiddlegroundController>())
		{
			if(tileMarker.IsRiverTile)
			{
				AddTile(tileMarker.transform, middleGroundRivers);
			}
			else
			{
				AddTile(tileMarker.transform, middleGrounds);
			}
		}
	}

	#endregion

	#region Hidden Methods

	private void AddTile(Transform parent, GameObject[] tilePrefabs)
	{
		GameObject tilePrefab = null;

		// Up to four draws to avoid repeating the last prefab; if all four match it, the fourth
		// draw is used.
		for(int i = 0; i < 4; i++)
		{
			tilePrefab = tilePrefabs[Random.Range(0, tilePrefabs.Length)];
			if(!tilePrefab.Equals(last))
			{
				break;
			}

		}

		GameObject tile = (GameObject)Object.Instantiate(tilePrefab);
		tile.transform.parent = parent;
		tile.transform.localPosition = offset;
		tile.transform.localRotation = Quaternion.identity;

		last = tilePrefab;
	}

	#endregion
}
