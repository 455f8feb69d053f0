/*
 * Tags a parent object with a category, which MiniFigurePartData reads for its child parts.
 */
using UnityEngine;

public class MiniFigurePartCategoryData : MonoBehaviour {
	#region Serialized members
	[SerializeField]
	private MiniFigCategory category;
	#endregion
	
	#region Public methods and properties
	public MiniFigCategory Category {
		get { return category; }
	}
	
	public enum MiniFigCategory {
		None,
		Hat,
		Head,
		Body,
		Legs
	}
	#endregion
}
