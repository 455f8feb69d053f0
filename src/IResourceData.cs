using UnityEngine;

/// <summary>
/// Data whose asset is loaded from Resources on demand.
/// </summary>
public interface IResourceData {
	Object Load();
	void Unload();
}
