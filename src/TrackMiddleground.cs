using UnityEngine;

/// <summary>
/// Puts a random middleground tile under each tile marker on a piece, using the river set for river
/// markers.
/// </summary>
public class TrackMiddleground : MonoBehaviour
{
	[SerializeField] private GameObject[] middleGroundRivers = new GameObject[0];
	[SerializeField] private GameObject[] middleGrounds = new GameObject[0];
	[SerializeField] private Vector3 offset = new Vector3(0, -2.3f, 0);

	private GameObject last;

	#region Visible Methods

	public void Create(TrackController track)
	{
		foreach(TrackMiddlegroundController t in track.GetComponentsInChildren<TrackMiddlegroundController>())
		{
			if(t.IsRiverTile)
			{
				AddTile(t.transform, middleGroundRivers);
			}
			else
			{
				AddTile(t.transform, middleGrounds);
			}
		}
	}

	#endregion

	#region Hidden Methods

	private void AddTile(Transform t, GameObject[] objs)
	{
		GameObject instance = null;

		// Up to four tries to avoid the tile used just before; after that a repeat is kept.
		for(int i = 0; i < 4; i++)
		{
			instance = objs[Random.Range(0, objs.Length)];
			if(!instance.Equals(last))
			{
				break;
			}

		}

		GameObject temp0 = (GameObject)Object.Instantiate(instance);
		temp0.transform.parent = t;
		temp0.transform.localPosition = offset;
		temp0.transform.localRotation = Quaternion.identity;

		last = instance;
	}

	#endregion
}
