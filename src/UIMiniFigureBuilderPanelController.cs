using UnityEngine;

/// <summary>
/// Figure-builder panel; the selector is reset on Init.
/// </summary>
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
		// Init passes 0 to the selector each time this panel is initialised.
		miniFigureSelectorController.Init(0f);
	}
}
