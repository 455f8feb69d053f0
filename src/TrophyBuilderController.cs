/*
 * Runs one trophy-building session at a time. Init spawns the trophy prefab from its data under
 * this object, swaps its materials, starts its TrophyController and hands the parts to the UI
 * picker in random order. CleanUp unloads the data, destroys the spawned trophy and clears the
 * picker. Init calls it first when a trophy is still present, and TrophyController calls it when
 * building ends.
 */
using UnityEngine;
using System.Collections.Generic;

public class TrophyBuilderController : MonoBehaviour
{
	private static TrophyBuilderController instance;

	[SerializeField] private Camera trophyCamera;
	[SerializeField] private Material colorableMaterial;

	private TrophyController trophyController;
	private NewTrophyData currentTrophy;

	#region Properties

	public static TrophyBuilderController Instance
	{
		get
		{
			return TrophyBuilderController.instance;
		}
	}

	#endregion

	#region MonoBehaviour

	private void Awake ()
	{
		TrophyBuilderController.instance = this;
	}

	private void OnDestroy ()
	{
		if(this.Equals(TrophyBuilderController.instance))
		{
			TrophyBuilderController.instance = null;
		}
	}

	#endregion

	#region Enter/exit

	public void Init(NewTrophyData data)
	{
		if(trophyController != null)
		{
			CleanUp();
		}

		currentTrophy = data;

		// Create new trophy action script
		GameObject original = (GameObject)data.Load();
		GameObject trophyObject = (GameObject)Object.Instantiate(original);
		trophyController = trophyObject.GetComponent<TrophyController>();

		MaterialSubstituter.Instance.Substitute(trophyObject);

		trophyController.transform.parent = transform;
		// Local position is copied from the prefab, but rotation is set in world space.
		trophyController.transform.localPosition = original.transform.localPosition;
		trophyController.transform.rotation = original.transform.rotation;

		// Must run before Parts is read below, since TrophyController fills Parts in its Init.
		trophyController.Init(colorableMaterial, trophyCamera);

		List<TrophyPartController> shuffledParts = new List<TrophyPartController>(trophyController.Parts);
		FFTools.Shuffle(shuffledParts);

		UITrophyPanelController.Instance.PickerController.Init(trophyCamera, shuffledParts.ToArray());
	}

	public void CleanUp()
	{
		if(currentTrophy != null)
		{
			currentTrophy.Unload();
			currentTrophy = null;
		}

		if(trophyController != null)
		{
			Object.Destroy(trophyController.gameObject);
			trophyController = null;

			UITrophyPanelController.Instance.PickerController.CleanUp();
		}
	}

	#endregion

	#region Properties

	public TrophyController GetTrophyController()
	{
		return trophyController;
	}

	#endregion
}
