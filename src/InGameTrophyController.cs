using UnityEngine;

public class InGameTrophyController : MonoBehaviour
{
	[SerializeField] private string trophyID;
	[SerializeField] private string[] illegalParts;

	#region Visible Methods

	/// <summary>
	/// Hides the trophy when it is locked or the vehicle has a listed part; it never shows it
	/// again.
	/// </summary>
	public void UpdateTrophy()
	{
		if(!NewTrophyDataManager.Instance.IsTrophyUnlocked(trophyID) || IsIllegal())
		{
			// Remove object if dependancy is not met
			gameObject.SetActive(false);
		}
	}

	#endregion

	#region Hidden Methods

	/// <summary>
	/// True if any part ID on the vehicle equals any listed illegal ID.
	/// </summary>
	private bool IsIllegal()
	{
		string[] partList = VehicleController.Instance.GetPartIDs();

		// Remove object if user has illegal part
		for(int i = 0; i < partList.Length; i++)
		{
			for(int j = 0; j < illegalParts.Length; j++)
			{
				if(partList[i] == illegalParts[j])
				{
					// Part is not allowed
					return true;
				}
			}
		}

		// No illegal parts found
		return false;
	}

	#endregion
}
