/*
 * Describes one course piece prefab. TrackBuilderController reads its chassis filter, its length
 * in units of 50, its path nodes and the pieces that may not come right before it when it plans
 * and lays out the course.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrackController : MonoBehaviour
{
	[SerializeField] private string _id = string.Empty;
	[SerializeField] [PAEnumMask] private EChasisType _chasisTypesAllowed = EChasisType.Four;
	[SerializeField] private Transform nodeParent;
	[SerializeField] private TrackController[] invalidPreviousElement = new TrackController[0];
	[SerializeField] private int trackLength = 1;

	#region Properties

	public string ID
	{
		get
		{
			return _id;
		}
	}

	public EChasisType ChasisTypesAllowed
	{
		get
		{
			return _chasisTypesAllowed;
		}
	}

	public int TrackLength
	{
		get
		{
			return trackLength;
		}
	}

	#endregion

	#region Visible Methods

	public Vector3[] GetNodePositions()
	{
		// Includes nodeParent itself, which the loop below skips; inactive nodes are kept.
		List<Transform> nodes = new List<Transform>(nodeParent.GetComponentsInChildren<Transform>(true));
		// Path order comes from node names compared as strings, so Node10 sorts before Node2.
		nodes.Sort((Transform x, Transform y) => x.name.CompareTo(y.name));

		List<Vector3> transformList = new List<Vector3>();
		for(int i = 0; i < nodes.Count; i++)
		{
			if(nodes[i] != nodeParent)
			{
				transformList.Add(nodes[i].position);
			}
		}

		return transformList.ToArray();
	}

	public float GetTrackLength()
	{
		return 50 * trackLength;
	}

	public bool IsValidPreviousElement(TrackController other)
	{
		return System.Array.IndexOf(invalidPreviousElement, other) == -1;
	}

	#endregion
}
