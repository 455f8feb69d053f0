/*
 * Marks where TrackMiddleground places a tile, and whether it is a river tile.
 */
using UnityEngine;

public class TrackMiddlegroundController : MonoBehaviour
{
	[SerializeField] private bool _isRiverTile;

	#region Properties

	public bool IsRiverTile
	{
		get
		{
			return _isRiverTile;
		}
	}

	#endregion
}
