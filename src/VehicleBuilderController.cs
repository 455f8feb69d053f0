/*
 * Builds a vehicle in three steps, body, then wheels, then decoration. Each step offers parts in a
 * selector and then waits for the chosen part to be attached. Init spawns the prefab, sets the
 * camera, subscribes to OnItemSelected and OnPartAttached, and opens the first step. Each attach
 * moves to the next step; after the last one, Quit unsubscribes and OnVehicleBuild is raised.
 * InitUndo steps back through the same states.
 */
using UnityEngine;

public class VehicleBuilderController : MonoBehaviour {
    /// <summary>
    /// Awake overwrites instance, so the newest builder wins; OnDestroy clears it only if it still
    /// points here.
    /// </summary>
    private static VehicleBuilderController instance;

    public static VehicleBuilderController Instance {
        get { return instance; }
    }

    [SerializeField]
    private GameObject vehiclePrefab;
    [SerializeField]
    private float buildHeight;

    /// <summary>
    /// Index into assembleOrder. It reaches assembleOrder.Length when the build is Done, and
    /// InitUndo's Done case lowers it back to the last step.
    /// </summary>
    private int currentOrderIndex = 0;

    public delegate void EventHandler();
    // <summary>
    // Fires when a vehicle has been built by the user
    // </summary>
    public event EventHandler OnVehicleBuild;

    public enum VehicleBuildState {
        Init, ChoosePart, AttachPart, Done
    }
    private VehicleBuildState state = VehicleBuildState.Init;
    private UISelectorController vehiclePartSelector;
    /// <summary>
    /// Kept from the Body step so that the later steps filter parts by its ChasisType.
    /// </summary>
    private VehiclePartData selectedBodyPart;

    private VehiclePartCategoryData.VehiclePartCategory[] assembleOrder = new VehiclePartCategoryData.VehiclePartCategory[] { VehiclePartCategoryData.VehiclePartCategory.Body, 
                                                                                        VehiclePartCategoryData.VehiclePartCategory.Wheels, VehiclePartCategoryData.VehiclePartCategory.Decoration};

    private bool isDone = false;

    public bool IsDone {
        get { return isDone; }
    }

    private void Awake() {
        instance = this;
    }

    private void OnDestroy() {
        if (Equals(instance)) {
            instance = null;
        }
    }

    public void Init() {
        if (vehiclePartSelector == null) {
            vehiclePartSelector = UIVehicleBuilderPanelController.Instance.VehiclePartSelector;
        }
        Instantiate(vehiclePrefab);
        VehicleController.Instance.Init(buildHeight);
        CameraController.Instance.SetCameraMode(CameraMode.CarCloseUp);
        VehicleRotationController.Instance.Reset();
        vehiclePartSelector.OnItemSelected += new UISelectorController.EventHandler(OnItemSelected);
        VehicleController.Instance.OnPartAttached += new VehicleController.EventHandler(OnPartAttached);

        currentOrderIndex = 0;
        InitChoosePart();
    }

    public void Quit() {
        if (vehiclePartSelector != null) {
            vehiclePartSelector.OnItemSelected -= new UISelectorController.EventHandler(OnItemSelected);
        }
        if (VehicleController.Instance != null) {
            VehicleController.Instance.OnPartAttached -= new VehicleController.EventHandler(OnPartAttached);
        }
    }

    /// <summary>
    /// Returns whether anything was undone. In ChoosePart, it goes back one step, but only past the
    /// first step and once the selector is ready. In AttachPart, it calls RemoveLastPart and
    /// reopens the same category without moving the index. In Done, it restores the handlers that
    /// Quit removed and reopens decoration after half a second.
    /// </summary>
    public bool InitUndo() {
        bool isOperationable = false;

        switch (state) {
            case VehicleBuilderController.VehicleBuildState.ChoosePart:
                if (currentOrderIndex > 0 && vehiclePartSelector.IsReady) {
                    // if the vehicle part selector is done and there is a possible operation to undo
                    currentOrderIndex--;
                    VehicleController.Instance.RemoveLastPart();
                    InitChoosePart();
                    isOperationable = true;
                }
                break;
            case VehicleBuilderController.VehicleBuildState.AttachPart:
                VehicleController.Instance.RemoveLastPart();
                InitChoosePart();
                isOperationable = true;
                break;
            case VehicleBuilderController.VehicleBuildState.Done:
                // last part is removed, so reduce 1
                currentOrderIndex--;
                vehiclePartSelector.OnItemSelected += new UISelectorController.EventHandler(OnItemSelected);
                VehicleController.Instance.OnPartAttached += new VehicleController.EventHandler(OnPartAttached);
                VehicleController.Instance.RemoveLastPart();
                state = VehicleBuilderController.VehicleBuildState.ChoosePart;
                // state is set to ChoosePart at once, so another undo during the delay goes
                // through the ChoosePart branch. The InitChoosePart it triggers cancels this
                // pending call.
                Invoke("InitChoosePart", 0.5f);
                isOperationable = true;
                break;
            default:
                break;
        }

        return isOperationable;
    }

    private void InitChoosePart() {
        // Cancels any delayed call left by InitUndo, so a direct call is not followed by a second
        // one.
        CancelInvoke("InitChoosePart");
        // Wheels and Decoration use the body's ChasisType, while Body uses All. Six and Helicopter
        // get the large close-up camera modes; any other chassis keeps the current camera mode.
        VehiclePartCategoryData.VehiclePartCategory category = assembleOrder[currentOrderIndex];

        EChasisType chasisType = EChasisType.All;
        if (category != VehiclePartCategoryData.VehiclePartCategory.Body) {
            chasisType = selectedBodyPart.ChasisType;
        }

        if (chasisType == EChasisType.Six || chasisType == EChasisType.Helicopter) {
            if (category == VehiclePartCategoryData.VehiclePartCategory.Wheels) {
                CameraController.Instance.SetCameraMode(CameraMode.CarCloseUpLarge);
            }
            else {
                CameraController.Instance.SetCameraMode(CameraMode.CarCloseUpLargeDecoration);
            }
        }
        vehiclePartSelector.Init(VehiclePartDataManager.Instance.GetParts(category, chasisType));
        state = VehicleBuilderController.VehicleBuildState.ChoosePart;
    }

    private void InitAttachPart(VehiclePartData chosenPart) {
        VehicleController.Instance.InitPart(chosenPart);
        state = VehicleBuilderController.VehicleBuildState.AttachPart;
    }

    /// <summary>
    /// The selection is treated as VehiclePartData; during the Body step it is also stored as
    /// selectedBodyPart.
    /// </summary>
    private void OnItemSelected(ISelectorData data) {
        if (assembleOrder[currentOrderIndex] == VehiclePartCategoryData.VehiclePartCategory.Body) {
            selectedBodyPart = (VehiclePartData)data;
        }
        InitAttachPart((VehiclePartData)data);
    }

    /// <summary>
    /// Attaching the Decoration part (index 2) moves the index to 3, which equals
    /// assembleOrder.Length, so the build finishes.
    /// </summary>
    private void OnPartAttached() {
        currentOrderIndex++;
        if (currentOrderIndex >= assembleOrder.Length) {
            state = VehicleBuilderController.VehicleBuildState.Done;
            Quit();
            OnVehicleBuild();
        }
        else {
            InitChoosePart();
        }
    }
}
