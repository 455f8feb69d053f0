/*
 * Manages one vehicle part: its unlock state saved in PlayerPrefs, a touch-driven assembly step
 * and its sprite animations. Unlock state is always read and saved through the prefab that
 * VehiclePartLibrary finds by type and ID, so every placed copy reports the prefab's state.
 * InitAttach shifts the part, or each of its sub-objects, by attachFromPositon and adds a help
 * arrow per piece. It then polls CoAttach until fingers have dragged every piece back into place,
 * and finally calls the vehicle controller's PartsAttached.
 */
using UnityEngine;

public class VehicleElementController : MonoBehaviour {
	/// <summary>
	/// Touches are matched by fingerId equal to the slot index, so finger IDs 11 and above are
	/// never tracked.
	/// </summary>
	private const int maxFingers = 11;
	
	public string vehicleElementID;
	public VehicleElementType vehicleElementType;
	public string iconName;
	public bool isUnlockedFromStart = false;
	
	public GameObject[] subGameObjects;
	public tk2dAnimatedSprite[] animatedSprites;
	public tk2dSprite[] spriteToHideWhenAnim;
	
	public Vector3 localPositon;
	public Vector3 attachFromPositon;
	
	public bool isJumpEnabled = false;
	public bool isJumpForbidden = false;
	public bool isFlyEnabled = false;
	public bool isFlyForbidden = false;
	public bool isOneShotActionEnabled = false;
	public bool isToggleActionEnabled = false;
	
	public string endBuildingSpriteName;
	public GameObject helpArrowPrefab;

	private LegacyVehicleController vehicleController;
	
	/// <summary>
	/// Parallel per-piece arrays filled by InitElement; they hold one entry when there are no
	/// sub-objects.
	/// </summary>
	private Vector3[] subObjectPositions;
	private GameObject[] elementsToAttach;
	private bool[] isElementsAttached;
	private HelpBuildArrowController[] helpArrows;
	
	/// <summary>
	/// For each finger slot, the index of the piece that finger is dragging, or -1 when none.
	/// </summary>
	private int[] touchedGameObjectIDs = new int[maxFingers];
	private int activeGameObjectID;
	
	/// <summary>
	/// Bit mask of the layer named Vehicle Element, used to limit the touch raycast.
	/// </summary>
	private int vehicleElementLayer;
	
	private bool isUnlocked;
	private bool isJustUnlocked;
	
	private string vehicleElementDataPrefix = "vehicle_element_";
	private string vehicleElementJustUnlockedPostFix = "_just_unlocked";
	
	public bool IsUnlocked {
		get { return GetPrefab().isUnlocked; }
	}
	
	public bool IsJustUnlocked {
		get { return GetPrefab().isJustUnlocked; }
		set { 
			GetPrefab().isJustUnlocked = value;
			GetPrefab().Save();
		}
	}
	
	public void InitAttach(LegacyVehicleController vehicleController) {
		this.vehicleController = vehicleController;
		
		GetPrefab().IsJustUnlocked = false;
		GetPrefab().Save();
		
		transform.localPosition = localPositon;
		
		// A zero offset means nothing needs dragging, so completion is reported after one second
		// and no arrows or polling are set up.
		if (attachFromPositon == Vector3.zero) {
			Invoke("AllPartsAttached", 1.0f);
			return;
		}
		
		activeGameObjectID = -1;
		for (int i = 0; i < touchedGameObjectIDs.Length; ++i) {
			touchedGameObjectIDs[i] = -1;
		}
		
		if (subGameObjects.Length > 0) {
			elementsToAttach = new GameObject[subGameObjects.Length];
			isElementsAttached = new bool[subGameObjects.Length];
			subObjectPositions = new Vector3[subGameObjects.Length];
			for (int i = 0; i < subGameObjects.Length; ++i) {
				GameObject subObject = subGameObjects[i];
				InitElement(subObject, i);
			}
		} else {
			elementsToAttach = new GameObject[1];
			subObjectPositions = new Vector3[elementsToAttach.Length];
			isElementsAttached = new bool[1];
			InitElement(gameObject, 0);
		}
		
		helpArrows = new HelpBuildArrowController[elementsToAttach.Length];
		for (int i = 0; i < elementsToAttach.Length; ++i) {
			GameObject helpArrowObject = Instantiate(helpArrowPrefab) as GameObject;
			helpArrowObject.transform.parent = transform.parent;

			HelpBuildArrowController helpArrow = helpArrowObject.GetComponent<HelpBuildArrowController>();
			
			helpArrow.SetStartPoint(elementsToAttach[i].transform.position);
			
			// For example, a piece at (3, 2, 0) with offset (2, 4, 0) gets an arrow end point of
			// (1, -1.5, 0), because y is always forced to -1.5.
			Vector3 endPosition = elementsToAttach[i].transform.position - attachFromPositon;
			endPosition.y = -1.5f;
			
			helpArrow.SetEndPoint(endPosition);
			helpArrows[i] = helpArrow;
		}
		
		InvokeRepeating("CoAttach", 0, 0.02f);
	}
	
	/// <summary>
	/// Save writes the values held by the prefab, not this instance; VehiclePartLibrary calls this
	/// on prefab components.
	/// </summary>
	public void Unlock(bool isJustUnlocked) {
		isUnlocked = true;
		this.isJustUnlocked = isJustUnlocked;
		Save();
	}
	
	/// <summary>
	/// A start-unlocked part is always unlocked and saved as such. Otherwise the part counts as
	/// unlocked only when the stored string is exactly "1", and a missing key means locked.
	/// </summary>
	public void Load() {
		isUnlocked = false;
		
		if (isUnlockedFromStart) {
			Unlock(false);
			return;
		}
		
		if (PlayerPrefs.HasKey(vehicleElementDataPrefix + vehicleElementID)) {
			string value = PlayerPrefs.GetString(vehicleElementDataPrefix + vehicleElementID);
			isUnlocked = value == "1" ? true : false;
		}

		isJustUnlocked = PlayerPrefs.HasKey(vehicleElementDataPrefix + vehicleElementID + vehicleElementJustUnlockedPostFix);
	}
	
	public void Save() {
		string value = GetPrefab().isUnlocked ? "1" : "0";
		PlayerPrefs.SetString(vehicleElementDataPrefix + vehicleElementID, value);

		// Just-unlocked is kept as the presence of a separate key, created when the flag is set
		// and deleted when it is cleared. Load checks only whether the key exists, never the
		// stored random value.
		if (!PlayerPrefs.HasKey(vehicleElementDataPrefix + vehicleElementID + vehicleElementJustUnlockedPostFix)) {
			if (GetPrefab().isJustUnlocked) {
				PlayerPrefs.SetFloat(vehicleElementDataPrefix + vehicleElementID + vehicleElementJustUnlockedPostFix, Random.Range(1000, 100000));
			}
		} else {
			if (!GetPrefab().isJustUnlocked) {
				PlayerPrefs.DeleteKey(vehicleElementDataPrefix + vehicleElementID + vehicleElementJustUnlockedPostFix);
			}
		}
	}
	
	/// <summary>
	/// The rest position is recorded before the shift, so it is where the piece must later snap
	/// back.
	/// </summary>
	private void InitElement(GameObject element, int elementID) {
		elementsToAttach[elementID] = element;
		subObjectPositions[elementID] = element.transform.localPosition;
		isElementsAttached[elementID] = false;
		element.transform.localPosition += attachFromPositon;
	}
	
	/// <summary>
	/// Each tick handles three cases per finger slot. A free finger that is down picks the
	/// unattached piece its ray hits, a finger holding a piece drags it, and a lifted finger
	/// releases its piece. subObjectID is read once per slot, so a newly picked piece starts moving
	/// on the next tick.
	/// </summary>
	private void CoAttach() {
		if (IsAllElementsAttached()) {
			CancelInvoke("CoAttach");
			AllPartsAttached();
			return;
		}
		
		for (int i = 0 ; i < touchedGameObjectIDs.Length; ++i) {
			int subObjectID = touchedGameObjectIDs[i];
			Touch? currentTouch = GetTouch(i);
			
			if (subObjectID == -1 && currentTouch != null) {
				Ray ray = VehicleBuildCameraController.Instance.camera.ScreenPointToRay(currentTouch.Value.position);
				RaycastHit hit;
				if (Physics.Raycast(ray, out hit, float.MaxValue, vehicleElementLayer)) {
					GameObject touchedObject = hit.collider.gameObject;
					for (int j = 0; j < elementsToAttach.Length; ++j) {
						if (elementsToAttach[j] == touchedObject && !isElementsAttached[j]) {
							touchedGameObjectIDs[i] = j;
							break;
						}
					}
				}
			}
			
			if (subObjectID != -1 && currentTouch != null) {
				Vector3 elementPosition = VehicleBuildCameraController.Instance.camera.ScreenToWorldPoint(currentTouch.Value.position);
				// The touch point keeps the piece's own world z and is then converted into the
				// parent's local space. Each axis goes to Generic.Clamp with the current and rest
				// coordinates, and z stays at its rest value.
				elementPosition = elementsToAttach[subObjectID].transform.parent.InverseTransformPoint(new Vector3(elementPosition.x, elementPosition.y, elementsToAttach[subObjectID].transform.position.z));
				elementsToAttach[subObjectID].transform.localPosition = new Vector3(Generic.Clamp(elementPosition.x, elementsToAttach[subObjectID].transform.localPosition.x,  subObjectPositions[subObjectID].x), 
				                                                                    Generic.Clamp(elementPosition.y, elementsToAttach[subObjectID].transform.localPosition.y,  subObjectPositions[subObjectID].y),
				                                                                    subObjectPositions[subObjectID].z);
			}
			
			if (subObjectID != -1 && currentTouch == null) {
				touchedGameObjectIDs[i] = -1;
			}
		}
		
		for (int i = 0; i < elementsToAttach.Length; ++i) {
			// A piece within 0.2 units of its rest position snaps exactly onto it and loses its
			// arrow. After that, touches can no longer pick it.
			if (!isElementsAttached[i] && Vector3.Distance(elementsToAttach[i].transform.localPosition, subObjectPositions[i]) < 0.2f) {
				Utilities.GetAudioManager().PlayConnectSound();
				elementsToAttach[i].transform.localPosition = subObjectPositions[i];
				isElementsAttached[i] = true;
				Destroy(helpArrows[i].gameObject);
			}
		}
	}

	private Touch? GetTouch(int fingerID) {
		foreach (Touch touch in Input.touches) {
			if (touch.fingerId == fingerID) {
				return touch;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// On false, animations pause and the static sprites are shown. The animated sprites are hidden
	/// only when there are static sprites to replace them.
	/// </summary>
	public void AnimateVehicleElement(bool animate) {
		foreach (tk2dAnimatedSprite animatedSprite in animatedSprites) {
			if (animate) {
				animatedSprite.renderer.enabled = true;
				if (!animatedSprite.Playing) {
					animatedSprite.Play(animatedSprite.clipId);
				} else {
					animatedSprite.Resume();
				}
			} else {
				if (animatedSprite.Playing) {
					animatedSprite.Pause();
				}
				if (spriteToHideWhenAnim.Length > 0) {
					animatedSprite.renderer.enabled = false;
				}
			}
		}
		
		foreach (tk2dSprite hideSprite in spriteToHideWhenAnim) {
			hideSprite.renderer.enabled = !animate;
		}
	}
	
	public void ToggleAction(bool actionBool) {
		AnimateVehicleElement(actionBool);
	}
	
	/// <summary>
	/// Cancelling first means repeated calls keep the animation running until 0.5 seconds after the
	/// latest call.
	/// </summary>
	public void PlayOneShotAction() {
		CancelInvoke("EndOneShotAction");
		AnimateVehicleElement(true);
		Invoke("EndOneShotAction", 0.5f);
	}

	private void Awake() {
		vehicleElementLayer = 1 << LayerMask.NameToLayer("Vehicle Element");
	}
	
	/// <summary>
	/// Arrows already destroyed by snapping compare equal to null and are skipped.
	/// </summary>
	private void OnDestroy() {
		if (helpArrows != null) {
			for (int i = 0; i < helpArrows.Length; ++i) {
				if (helpArrows[i] != null) {
					Destroy (helpArrows[i].gameObject);
				}
			}
		}
	}
	
	private bool IsAllElementsAttached() {
		foreach (bool attached in isElementsAttached) {
			if (!attached) {
				return false;
			}
		}
		
		return true;
	}
	
	private void AllPartsAttached() {
		vehicleController.PartsAttached();
	}
	
	private void EndOneShotAction() {
		AnimateVehicleElement(false);
	}
	
	/// <summary>
	/// Any type not matched by the switch falls back to the Back category.
	/// </summary>
	private VehicleElementController GetPrefab() {
		VehicleElementCategory category = VehicleElementCategory.Back;
		switch (vehicleElementType) {
			case VehicleElementType.Front:
				category = VehicleElementCategory.Front;
				break;
			case VehicleElementType.Bottom:
				category = VehicleElementCategory.Bottom;
				break;
			case VehicleElementType.Back:
				category = VehicleElementCategory.Back;
				break;
			case VehicleElementType.Wheels:
				category = VehicleElementCategory.Wheel;
				break;
		}
		
		return VehiclePartLibrary.Instance.GetVehiclePartPrefab(category, vehicleElementID).GetComponent<VehicleElementController>();
	}
}
