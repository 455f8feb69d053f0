/*
 * Inspector-editable version number with a list of type/id pairs. Contains searches the list
 * linearly by id and ignores type.
 */
using UnityEngine;
using System.Collections.Generic;

public class VersionBuildData : MonoBehaviour
{
	[System.Serializable]
	public class Data
	{
		public string type = System.String.Empty;
		public string id = System.String.Empty;

		public Data(string type, string id)
		{
			this.type = type;
			this.id = id;
		}
	}

	public int version = 1;
	public List<Data> ids = new List<Data>();

	public bool Contains(string id)
	{
		for (int i = 0; i < ids.Count; i++)
		{
			// Ordinal, case-sensitive match on id, returning at the first hit.
			if (ids[i].id.Equals(id)) return true;
		}

		return false;
	}
}
