/*
 * Abstract base for the managers DataManager drives, which calls Init and Save on each; subclasses
 * share RemoveContentLockedContent to drop disabled entries.
 */
using UnityEngine;
using System.Collections;

public abstract class IDataManager : MonoBehaviour
{
	public abstract void Init();
	public abstract void Save();

	/// <summary>
	/// Replaces the caller's array with a new one holding only the entries whose IsContentDisabled
	/// is false, in their original order. Passing typeof(T) makes ArrayList.ToArray build a T[], so
	/// the cast succeeds. Example: five entries with the second and fourth disabled leave three,
	/// and an empty array stays empty.
	/// </summary>
	protected void RemoveContentLockedContent<T>(ref T[] data) where T : IUnlockableData
	{
		System.Collections.ArrayList filteredData = new System.Collections.ArrayList();
		for (int i = 0; i < data.Length; i++)
		{
			if (!data[i].IsContentDisabled)
			{
				filteredData.Add(data[i]);
			}
		}
		
		data = (T[])filteredData.ToArray(typeof(T));
	}
}
