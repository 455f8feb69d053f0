/*
 * Drives every IDataManager under this GameObject. Awake registers the singleton and fills the
 * EncryptedPlayerPrefs key array. Start finds the managers and calls Init on each. Pausing or
 * quitting calls Save on each.
 */
using UnityEngine;

public class DataManager : MonoBehaviour
{
	#region SINGLETON
	
	static DataManager instance;
	
	#endregion // SINGLETON
	
	#region FIELDS
	
	[SerializeField]
	IDataManager[] dataManagers;
	
	#endregion // FIELDS
	
	#region PROPERTIES

	/// <summary>
	/// Accessor for Singleton Instance
	/// </summary>
	public static DataManager Instance 
    { 
		get { return instance; } 
	}
	
	#endregion // PROPERTIES
	
	#region UNITY_METHODS

	void Awake () 
	{
		instance = this;

		// Init Encryption Keys
		EncryptedPlayerPrefs.keys = new string[5];
		// Five slots, filled in Awake so they exist before any manager's Init runs from Start.
		EncryptedPlayerPrefs.keys[0] = "ENCRYPTION_KEY_1";
		EncryptedPlayerPrefs.keys[1] = "ENCRYPTION_KEY_2";
		EncryptedPlayerPrefs.keys[2] = "ENCRYPTION_KEY_3";
		EncryptedPlayerPrefs.keys[3] = "ENCRYPTION_KEY_4";
		EncryptedPlayerPrefs.keys[4] = "ENCRYPTION_KEY_5";
	}

	void Start()
	{
		InitDataManagers();
	}

	void OnDestroy()
	{
		// Clears the static reference only when it still points at this object, so destroying a
		// stale duplicate leaves the live one registered.
		if (this.Equals(instance))
		{
			instance = null;
		}
	}

	void OnApplicationPause(bool isPause)
	{
		// Saves only when entering pause; resuming passes false and does nothing.
		if (isPause)
		{
			SaveAll();
		}
	}

	void OnApplicationQuit()
	{
		SaveAll();
	}
	
	#endregion // UNITY_METHODS
	
	#region FUNCTIONALITY

	void InitDataManagers()
	{
		// Passing true includes managers on inactive children, and the found array replaces
		// whatever was serialized into dataManagers.
		dataManagers = GetComponentsInChildren<IDataManager>(true);
		
		for (int i = 0; i < dataManagers.Length ;i++)
		{
			dataManagers[i].Init();
		}
	}

	public void SaveAll()
	{
		for (int i = 0; i < dataManagers.Length; i++)
		{
			dataManagers[i].Save();
		}
	}
	
	#endregion // FUNCTIONALITY
}
