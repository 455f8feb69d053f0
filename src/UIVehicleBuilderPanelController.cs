/*
 * Ties the vehicle-builder panel to the VehicleBuilderController singleton. Init starts the
 * builder, Show and Hide pop the undo button in and out, Hide also quits the builder, and the undo
 * button forwards to InitUndo. When the builder raises OnVehicleBuild, the vehicle's meshes are
 * combined and UIManager moves to the minifigure panel, a change that runs this panel's Hide
 * first.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Vehicle-builder panel; holds the part selector that VehicleBuilderController reads.
/// </summary>
public class UIVehicleBuilderPanelController : UIPanelController
{
    private static UIVehicleBuilderPanelController instance;
    
    [SerializeField]
    private UISelectorController vehiclePartSelector;
    [SerializeField]
    private UIPopInTweenController undoTweener;
    
    public static UIVehicleBuilderPanelController Instance
    {
        get { return instance; }
    }
    
    public UISelectorController VehiclePartSelector
    {
        get { return vehiclePartSelector; }
    }
    
    private void Awake()
    {
        instance = this;
    }
    
    private void Start()
    {
        // Subscribing in Start rather than Awake means VehicleBuilderController has already had
        // its own Awake.
        VehicleBuilderController.Instance.OnVehicleBuild += OnVehicleBuild;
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
        VehicleBuilderController.Instance.Init();
    }
    
    public override IEnumerator Show()
    {
        undoTweener.Show();
        yield break;
    }
    
    public override IEnumerator Hide()
    {
        undoTweener.Hide();
        VehicleBuilderController.Instance.Quit();
        yield break;
    }
    
    public void OnPressUndo()
    {
        VehicleBuilderController.Instance.InitUndo();
    }
    
    /// <summary>
    /// The vehicle is finished: its meshes are combined and the minifigure step follows.
    /// </summary>
    private void OnVehicleBuild()
    {
        VehicleController.Instance.CombineMeshes();
        // ChangePanel ignores this call while another panel change is still running.
        UIManager.ChangePanel(UIMiniFigureBuilderPanelController.Instance);
    }
}
