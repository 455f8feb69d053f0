/*
 * Mini-figure builder panel. It listens for the selector's build event, then in a coroutine
 * creates the figure from the chosen parts, runs its two animations and moves on to the in-game
 * panel.
 */
using UnityEngine;
using System.Collections;

public class UIMiniFigureBuilderPanelController : UIPanelController
{
	private static UIMiniFigureBuilderPanelController instance;
	
	[SerializeField]
	private UIMiniFigureSelectorController miniFigureSelectorController;
	
	public static UIMiniFigureBuilderPanelController Instance
	{
		get { return instance; }
	}
	
	public UIMiniFigureSelectorController MiniFigureSelectorController
	{
		get { return miniFigureSelectorController; }
	}
	
	private void Awake()
	{
		instance = this;
		// Subscribed in Awake, so builds reach this panel from the moment it exists.
		miniFigureSelectorController.OnMiniFigureBuild += OnMiniFigureBuild;
	}
	
	private void OnDestroy()
	{
		if(Equals(instance))
		{
			instance = null;
		}
	}
	
	public override void Init()
	{
		miniFigureSelectorController.Init(0f);
	}
	
	private void OnMiniFigureBuild(MiniFigurePartData[] miniFigurePartDataArray)
	{
		StartCoroutine(CoBuildMiniFigure(miniFigurePartDataArray));
	}
	
	/// <summary>
	/// Makes and dresses the figure, brings it to the driver's seat, then the race panel shows.
	/// </summary>
	private IEnumerator CoBuildMiniFigure(MiniFigurePartData[] miniFigurePartDataArray)
	{
		MiniFigureBuilderController.Instance.InstantiateMiniFigure();
		MiniFigureController.Instance.Init(miniFigurePartDataArray);
		// Each animation finishes before the next starts, and the panel changes only after both.
		yield return StartCoroutine(MiniFigureController.Instance.CoAnimateToGarage());
		yield return StartCoroutine(MiniFigureController.Instance.CoAnimateToVehicle());
		UIManager.ChangePanel(UIInGamePanelController.Instance);
	}
}
