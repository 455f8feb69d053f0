/*
 * Holds the serialized coin count behind a static instance; Awake sets the instance, and OnDestroy
 * clears it only if it still points here.
 */
using UnityEngine;

public class GeneralDataManager : MonoBehaviour {
	private static GeneralDataManager instance;
	
	#region Private members
	[SerializeField]
	private int numCoins;
	#endregion
	
	#region Public methods and properties
	public static GeneralDataManager Instance { get { return instance; } }
	public int NumCoins { get { return numCoins; } }
	#endregion
	
	#region Monobehaviour messages
	void Awake() {
		// Singelton
		instance = this;
	}

	void OnDestroy() {
		// Singelton
		if (Equals(instance)) {
			instance = null;
		}
	}
	#endregion
}
