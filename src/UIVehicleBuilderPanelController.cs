using UnityEngine;

/// <summary>
/// Vehicle-builder panel; holds the part selector that VehicleBuilderController reads.
/// </summary>
public class UIVehicleBuilderPanelController : UIPanelController
{
    private static UIVehicleBuilderPanelController instance;
    
    [SerializeField]
    private UISelectorController vehiclePartSelector;
    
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
}
