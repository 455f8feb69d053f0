using System.Collections;
using UnityEngine;

/// <summary>
/// This handles the vehicle element button offscreen/onscreen movements and button events.
/// </summary>
public class VehiclePartButtonManager : MonoBehaviour {
	
	/// <summary>
	/// The vehicle element button prefab.
	/// </summary>
	public GameObject vehiclePartButtonPrefab;
	
	/// <summary>
	/// The vehicle element button container.
	/// </summary>
	public GameObject vehicleElementButtonContainer;
	
	/// <summary>
	/// The button row left margin.
	/// </summary>
	public float buttonLeftMargin;
	
	/// <summary>
	/// The button row upper margin.
	/// </summary>
	public float buttonMargin;
	
	/// <summary>
	/// The button remove brick.
	/// </summary>
	public GameObject buttonRemoveBrick;
	
	/// <summary>
	/// The button home game object.
	/// </summary>
	public GameObject buttonHome;
	
	/// <summary>
	/// The locked sprite name used on locked vehicle elements.
	/// </summary>
	public string lockedVehicleElementIconName;
	
	/// <summary>
	/// The active home icon name.
	/// </summary>
	public string activeHomeIconName;
	
	/// <summary>
	/// The active remove brick icon name.
	/// </summary>
	public string activeRemoveBrickIconName;
	
	/// <summary>
	/// The vehicle element buttons.
	/// </summary>
	private VehiclePartButtonController[] vehiclePartButtons;
	
	/// <summary>
	/// The max touches allowed.
	/// </summary>
	private const int maxTouches = 11;
	
	/// <summary>
	/// The touched game objects.
	/// </summary>
	private GameObject[] touchedGameObjects = new GameObject[maxTouches];

	/// <summary>
	/// Used to detect simply button taps.
	/// </summary>
	private float[] touchMoveDist = new float[maxTouches];
		
	/// <summary>
	/// The this transform.
	/// </summary>
	private Transform thisTransform;
	
	/// <summary>
	/// The build menu controller.
	/// </summary>
	private BuildMenuController buildMenuController;
	
	/// <summary>
	/// The vehicle part button layer.
	/// </summary>
	private int vehiclePartButtonLayer;
	
	/// <summary>
	/// The on screen position.
	/// </summary>
	private Vector3 onScreenPosition;
	
	/// <summary>
	/// The is activated.
	/// </summary>
	private bool isActivated;
	
	/// <summary>
	/// The is choosing.
	/// </summary>
	private bool isChoosing;
	
	/// <summary>
	/// The is tapped.
	/// </summary>
	private bool isTapped;
		
	/// <summary>
	/// The is animating.
	/// </summary>
	private bool isAnimating;
		
	/// <summary>
	/// The button home sprite.
	/// </summary>
	private tk2dSprite homeButtonSprite;
	
	/// <summary>
	/// The button remove brick sprite.
	/// </summary>
	private tk2dSprite removeBrickButtonSprite;
	
	/// <summary>
	/// The passive home icon sprite id.
	/// </summary>
	private int passiveHomeButtonSpriteID;
	
	/// <summary>
	/// The passive remove icon sprite id.
	/// </summary>
	private int passiveRemoveBrickButtonSpriteID;
	
	/// <summary>
	/// The width of the scroll box.
	/// </summary>
	private float scrollWindowWidth;
	
	/// <summary>
	/// The scroll position.
	/// </summary>
	private Vector2 scrollPosition;
	
	
	/// <summary>
	/// The move from.
	/// </summary>
	private Vector3 moveFrom;
	
	/// <summary>
	/// The move to.
	/// </summary>
	private Vector3 moveTo;
	
	
	/// <summary>
	/// Snaps to onScreenPosition. That field is only set in Start, so calling this before Start
	/// puts the menu at zero.
	/// </summary>
	public void Init(BuildMenuController buildSceneController) {
		isActivated = false;
		isChoosing = false;
		buildMenuController = buildSceneController;
		transform.localPosition = onScreenPosition;
	}
	
	
	/// <summary>
	/// Safe to call before any buttons exist. Afterwards the array is empty, not null.
	/// </summary>
	public void Remove() {
		if(vehiclePartButtons == null) {
			return;
		}
		isActivated = false;
		// Destroy if exist
		foreach(VehiclePartButtonController vehiclePartButton in vehiclePartButtons) {
			Destroy (vehiclePartButton.gameObject);
		}
		vehiclePartButtons = new VehiclePartButtonController[0];
	}
	
	
	public void ScrollToZero() {
		// Scrolls to the offset computed from xMin and the overflow width, and does not use x = 0.
		scrollPosition = new Vector2(DisplayInfo.worldBorders.xMin-(DisplayInfo.worldBorders.width-scrollWindowWidth), 0);
		UpdateScrollPosition();
	}
	
	
	public void Show(string[] iconNames, bool scrollToZero) {
		SetIconAndButtonDelegates(iconNames);
		Move(thisTransform.localPosition, onScreenPosition);
		isChoosing = true;
		if(scrollToZero) {
			ScrollToZero();
		}
		else {
			// Zero is the right-hand clamp limit, so this shows the start of the row.
			scrollPosition = Vector2.zero;
		}
	}
	
	
	public void Hide() {
		isChoosing = false;
		// Slides the menu up to just above the top border, leaving a margin of 0.15 units.
		Move(thisTransform.localPosition, (Vector3.up * (DisplayInfo.worldBorders.y-buttonMargin+0.15f)));
	}
	
	
	public void PressVehiclePartButton(int buttonNumber) {
		buildMenuController.PartChosen(buttonNumber);
	}
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		thisTransform = transform;
		vehiclePartButtonLayer = 1 << LayerMask.NameToLayer ("GUI");
		if(Utilities.IsIpad()) {
			// Move down on ipad
			thisTransform.localPosition += (Vector3.down * 2);
			buttonRemoveBrick.transform.localPosition += Vector3.left*1;
			buttonHome.transform.localPosition += Vector3.right*1;
		}
		homeButtonSprite = buttonHome.GetComponent<tk2dSprite>();
		removeBrickButtonSprite = buttonRemoveBrick.GetComponent<tk2dSprite>();
		passiveHomeButtonSpriteID = homeButtonSprite.spriteId;
		passiveRemoveBrickButtonSpriteID = removeBrickButtonSprite.spriteId;
		onScreenPosition = thisTransform.localPosition;
	}
	
	
	/// <summary>
	/// Creates the vehicle part buttons and sets their icons.
	/// </summary>
	private void SetIconAndButtonDelegates(string[] iconNames) {
		Remove();
		vehiclePartButtons = new VehiclePartButtonController[iconNames.Length];
		for(int i = 0; i < vehiclePartButtons.Length; i++) {
			GameObject buttonObject = Instantiate(vehiclePartButtonPrefab) as GameObject;
			buttonObject.transform.parent = vehicleElementButtonContainer.transform;
			// Buttons sit 6 units apart, for example index 3 with margin 2 sits at x = 20.
			buttonObject.transform.localPosition = Vector3.right * (buttonLeftMargin + (i * 6));
			VehiclePartButtonController vehiclePartButton = buttonObject.GetComponent<VehiclePartButtonController>();
			vehiclePartButtons[i] = vehiclePartButton;
		}
		for(int i = 0; i < vehiclePartButtons.Length; i++) {
			VehiclePartButtonController vehiclePartButton = vehiclePartButtons[i];
			if(i < iconNames.Length) { // Show
				vehiclePartButton.gameObject.SetActive(true);
				if(iconNames[i] != string.Empty) {
					vehiclePartButton.iconSprite.spriteId = vehiclePartButton.iconSprite.GetSpriteIdByName( iconNames[i] );
				}
				else {
					vehiclePartButton.iconSprite.spriteId = vehiclePartButton.iconSprite.GetSpriteIdByName( lockedVehicleElementIconName );
				}
			}
			else {
				// The branch cannot run, because the array length always equals iconNames.Length.
				vehiclePartButton.iconSprite.spriteId = 0;
				// Hide
				vehiclePartButton.gameObject.SetActive(false);
			}
			// The overflow past the screen width, never negative. For example margin 2 with 10
			// buttons gives 62 minus width. It is recalculated on every pass but the result does
			// not change.
			scrollWindowWidth = Mathf.Max(0, buttonLeftMargin + (vehiclePartButtons.Length * 6) - DisplayInfo.worldBorders.width);
			isActivated = true;
		}
	}
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if(!isActivated) {
			return;
		}
		// A touch presses the button under it and drags the row; released on the same button
		// without moving far, it taps it, one tap a frame.
		isTapped = false;
		for(int i = 0; i < maxTouches; i++) {
			Touch? touch = GetTouch(i);
			if(touch == null) {
				continue;
			}
			if(touch.Value.phase == TouchPhase.Began) {
				touchMoveDist[i] = 0;
				touchedGameObjects[i] = TouchToRowIndex(touch.Value.position);
				if(touchedGameObjects[i] == buttonHome) {
					homeButtonSprite.spriteId = homeButtonSprite.GetSpriteIdByName(activeHomeIconName);
				}
				else if(touchedGameObjects[i] == buttonRemoveBrick) {
					removeBrickButtonSprite.spriteId = removeBrickButtonSprite.GetSpriteIdByName(activeRemoveBrickIconName);
				}
				else if(touchedGameObjects[i] != null) {
					touchedGameObjects[i].GetComponent<VehiclePartButtonController>().SetAsActive();
				}
			}
			scrollPosition.x += touch.Value.deltaPosition.x;
			touchMoveDist[i] += Mathf.Abs(touch.Value.deltaPosition.x);
			if(touch.Value.phase == TouchPhase.Ended) {
				CancelPressDownIcons();
				if(!isTapped && touchMoveDist[i] < 20 && touchedGameObjects[i] != null && touchedGameObjects[i] == TouchToRowIndex(touch.Value.position)) {
					isTapped = true;
					if(touchedGameObjects[i] == buttonHome) {
						buildMenuController.GotoMainMenu();
					}
					else if(touchedGameObjects[i] == buttonRemoveBrick) {
						buildMenuController.RemoveLatestAddedVehicleElement();
					}
					else {
						PressVehiclePartButton(GetButtonID(touchedGameObjects[i]));
					}
				}
				touchedGameObjects[i] = null;
			}
		}
		UpdateScrollPosition();
	}
	
	
	/// <summary>
	/// Gets the touch by finger identifier.
	/// </summary>
	/// <returns>
	/// The touch.
	/// </returns>
	/// <param name='fingerID'>
	/// Finger ID.
	/// </param>
	private Touch? GetTouch(int fingerID) {
		// Finds the touch with this finger ID in the current frame. Returns null once that finger
		// has lifted.
		foreach(Touch touch in Input.touches) {
            if(touch.fingerId == fingerID) {
				return touch;
			}
		}
		return null;
	}
	
	
	/// <summary>
	/// Gets the index of the vehicle element button.
	/// </summary>
	/// <returns>
	/// The index of the vehicle element button.
	/// </returns>
	/// <param name='vehicleElementButton'>
	/// Vehicle element button.
	/// </param>
	private int GetButtonID(GameObject vehicleElementButton) {
		VehiclePartButtonController vehiclePartButton = vehicleElementButton.GetComponent<VehiclePartButtonController>();
		for(int i = 0; i < vehiclePartButtons.Length; i++) {
			if(vehiclePartButton  == vehiclePartButtons[i]) {
				return i;
			}
		}
		// An unknown button also returns 0, which looks the same as the first button.
		return 0;
	}
	
	
	/// <summary>
	/// Clamps the scroll position and moves the button container.
	/// </summary>
	private void UpdateScrollPosition() {
		// scrollPosition is in screen pixels and the clamp converts world overflow to pixels. It
		// runs from minus the overflow up to 0.
		scrollPosition.x = Mathf.Clamp(scrollPosition.x, -(scrollWindowWidth * (Screen.width / DisplayInfo.worldBorders.width)), 0);
		vehicleElementButtonContainer.transform.localPosition = Vector3.right *
			(DisplayInfo.worldBorders.xMin + (scrollPosition.x / Screen.width * DisplayInfo.worldBorders.width));
	}
	
	
	private GameObject TouchToRowIndex(Vector2 touchPosition) {
		Ray ray = Camera.main.ScreenPointToRay(touchPosition);
		RaycastHit hit;
		if (Physics.Raycast (ray, out hit, float.MaxValue, vehiclePartButtonLayer)) {
			// Check for remove brick or home
			if(hit.collider.gameObject == buttonHome || hit.collider.gameObject == buttonRemoveBrick) {
				return hit.collider.gameObject;
			}
			// Part button colliders sit on a child, so the parent is compared against the button
			// list.
			GameObject vehicleElementButton = hit.collider.transform.parent.gameObject;
			for(int i = 0; i < vehiclePartButtons.Length; i++) {
				if(vehicleElementButton == vehiclePartButtons[i].gameObject) {
					return vehicleElementButton;
				}
			}
		}
		return null;
	}
	
	
	private void CancelPressDownIcons() {
		foreach(VehiclePartButtonController vehicleElementButton in vehiclePartButtons) {
			vehicleElementButton.Reset();
		}
		homeButtonSprite.spriteId = passiveHomeButtonSpriteID;
		removeBrickButtonSprite.spriteId = passiveRemoveBrickButtonSpriteID;
	}
	
	
	private void Move(Vector3 fromPos, Vector3 toPos) {
		// Stops any move in progress so two slides do not fight over the position. This works only
		// because the coroutine was started by its name as a string.
		StopCoroutine("CoMove");
		isAnimating = true;
		moveFrom = fromPos;
		moveTo = toPos;
		StartCoroutine("CoMove");
	}
	
	
	/// <summary>
	/// About 13 steps of 0.08 each. Because of the small waits, the timing depends on frame rate.
	/// </summary>
	IEnumerator CoMove() {
		float moveTime = 0;
		while(moveTime < 1) {
			thisTransform.localPosition = Vector3.Lerp(moveFrom, moveTo, moveTime);
			moveTime += 0.08f;
			yield return new WaitForSeconds(0.01f);
		}
		// Snaps to the end point, because the lerp stops short of 1.
		thisTransform.localPosition = moveTo;
		isAnimating = false;
	}
}
