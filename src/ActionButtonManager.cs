using System.Collections;
using UnityEngine;

/// <summary>
/// This handles the vehicle element button offscreen/onscreen movements and button events.
/// </summary>
public class ActionButtonManager : MonoBehaviour {

	private const string buttonIconFly = "Sgui_button_fly";
	private const string buttonIconSound = "Sgui_button_sound";
	private const string buttonIconDrive = "Sgui_button_drive";
	private const string buttonIconJump = "Sgui_button_jump";
	
	/// <summary>
	/// The gui camera.
	/// </summary>
	public Camera guiCamera;
	
	/// <summary>
	/// The button game objects.
	/// </summary>
	public GameObject[] actionButtonGameObjects;
	
	/// <summary>
	/// The button objects.
	/// </summary>
	public GameObject[] actionButtonButtons;
	private tk2dSprite[] actionButtonSprites;
	
	/// <summary>
	/// The this transform.
	/// </summary>
	private Transform thisTransform;
	
	/// <summary>
	/// The on screen position.
	/// </summary>
	private Vector3 onScreenPosition;
	
	/// <summary>
	/// The offscreen offset to hide at.
	/// </summary>
	private float offScreenOffset = 30f;
	
	/// <summary>
	/// The max touches.
	/// </summary>
	private const int maxTouches = 11;
	
	/// <summary>
	/// The touched game objects.
	/// </summary>
	private GameObject[] touchedGameObjects = new GameObject[maxTouches];
	
	/// <summary>
	/// The gui layer.
	/// </summary>
	private int guiLayer;
	
	/// <summary>
	/// The is activated flag.
	/// </summary>
	private bool isActivated;
	
	/// <summary>
	/// The is mouse down flag.
	/// </summary>
	private bool isMouseDown;
	
	// Vehicle controller
	private LegacyVehicleController vehicleController;
	private VehicleDriverController vehicleDriverController;
	
	
	/// <summary>
	/// Looks up both controllers on the vehicle and picks passive icons from its settings. Must run
	/// before any input reaches CheckInputPosition, which reads these fields.
	/// </summary>
	public void Init(GameObject vehicleGameOject) {
		vehicleController = vehicleGameOject.GetComponent<LegacyVehicleController>();
		vehicleDriverController = vehicleGameOject.GetComponent<VehicleDriverController>();
		isMouseDown = false;
		guiLayer = 1 << LayerMask.NameToLayer ("GUI");
		// Only slots 0 and 2 are filled. Slot 1 stays null, so code that loops over this array has
		// to skip it.
		actionButtonSprites = new tk2dSprite[3];
		actionButtonSprites[0] = actionButtonButtons[0].GetComponent<tk2dSprite>();
		actionButtonSprites[2] = actionButtonButtons[2].GetComponent<tk2dSprite>();
		// Hide if no element
		actionButtonGameObjects[0].SetActive(vehicleController.settings.IsFlyEnabled || vehicleController.settings.IsOneShotActionEnabled || vehicleController.settings.IsToggeleActionEnabled);
		// Set space icon passive
		if(vehicleController.settings.IsFlyEnabled) {
			// Fly takes priority over the sound action on the same button. The sprite names are
			// built as icon plus "_passive" or "_active", so the atlas needs both variants.
			actionButtonSprites[0].spriteId = actionButtonSprites[0].GetSpriteIdByName( buttonIconFly+"_passive");
		}
		else {
			actionButtonSprites[0].spriteId = actionButtonSprites[0].GetSpriteIdByName( buttonIconSound+"_passive");
		}
		// Set tap icon passive
		if(vehicleController.settings.IsJumpEnabled) {
			actionButtonSprites[2].spriteId = actionButtonSprites[2].GetSpriteIdByName( buttonIconJump+"_passive");
		}
		else {
			actionButtonSprites[2].spriteId = actionButtonSprites[2].GetSpriteIdByName( buttonIconDrive+"_passive");
		}
	}
	
	
	/// <summary>
	/// Shows the buttons after a 0.5 s delay, sliding them up from the hidden offset over 0.6 s.
	/// </summary>
	public void Show() {
		isActivated = true;
		Animate(onScreenPosition, true);
	}
	
	
	public void Hide(bool instant) {
		isActivated = false;
		// Hidden means 30 units below the on-screen position, for example (0, -5, 0) becomes (0,
		// -35, 0).
		Vector3 newPosition = onScreenPosition + (Vector3.down*offScreenOffset);
		if(instant) {
			thisTransform.localPosition = newPosition;
		}
		else {
			Animate(newPosition, false);
		}
	}
	
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		thisTransform = transform;
		// The iPad shift must happen before onScreenPosition is captured, so Show returns to the
		// shifted spot.
		if(Utilities.IsIpad()) {
			// Move down on ipad
			thisTransform.localPosition += (Vector3.down * 2);
			actionButtonGameObjects[0].transform.localPosition += Vector3.left;
			actionButtonGameObjects[2].transform.localPosition += Vector3.right;
		}
		onScreenPosition = thisTransform.localPosition;
		// Starts hidden instantly with no tween, because Animate would first wait for iTween to
		// run.
		Hide (true); // put offscreen to start
	}
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update () {
		if(!isActivated) {
			return;
		}
		// A touch that begins on a button presses it; when it ends, the button it held is released.
		foreach(Touch touch in Input.touches) {
			if(touch.fingerId >= maxTouches) {
				continue;
			}
			if(touch.phase == TouchPhase.Began) {
				touchedGameObjects[touch.fingerId] = CheckInputPosition(touch.position);
			}
			else if(touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				ReleaseButton(touchedGameObjects[touch.fingerId]);
				touchedGameObjects[touch.fingerId] = null;
			}
		}
	}
	
	/// <summary>
	/// Ends what the pressed button held (hovering or driving) and sets its icon passive again.
	/// </summary>
	private void ReleaseButton(GameObject button) {
		if(button == actionButtonButtons[0]) {
			if(vehicleController.settings.IsFlyEnabled) {
				vehicleDriverController.Hover(false);
				actionButtonSprites[0].spriteId = actionButtonSprites[0].GetSpriteIdByName( buttonIconFly+"_passive");
			}
			else {
				actionButtonSprites[0].spriteId = actionButtonSprites[0].GetSpriteIdByName( buttonIconSound+"_passive");
			}
		}
		if(button == actionButtonButtons[2]) {
			if(vehicleController.settings.IsJumpEnabled) {
				actionButtonSprites[2].spriteId = actionButtonSprites[2].GetSpriteIdByName( buttonIconJump+"_passive");
			}
			else {
				vehicleDriverController.Accelerate(false);
				actionButtonSprites[2].spriteId = actionButtonSprites[2].GetSpriteIdByName( buttonIconDrive+"_passive");
			}
		}
	}
	
	
	/// <summary>
	/// Checks the position of the touch to see if it's over a button.
	/// </summary>
	/// <returns>The input position.</returns>
	/// <param name="touchPosition">Touch position.</param>
	private GameObject CheckInputPosition(Vector3 touchPosition) {
		Ray ray = guiCamera.ScreenPointToRay(touchPosition);
		RaycastHit hit;
		// Only colliders on the GUI layer within 500 units count. The hit button's action fires
		// here and its icon switches to active.
		if (Physics.Raycast (ray, out hit, 500f, guiLayer)) {
			if(hit.collider.gameObject == actionButtonButtons[0]) {
				if(vehicleController.settings.IsFlyEnabled) {
					vehicleDriverController.Hover(true);
					actionButtonSprites[0].spriteId = actionButtonSprites[0].GetSpriteIdByName( buttonIconFly+"_active");
				}
				else {
					vehicleDriverController.MakeAction();
					actionButtonSprites[0].spriteId = actionButtonSprites[0].GetSpriteIdByName( buttonIconSound+"_active");
				}
				// Returns the pressed button so a caller can track which touch holds it.
				return actionButtonButtons[0];
			}
			if(hit.collider.gameObject == actionButtonButtons[2]) {
				if(vehicleController.settings.IsJumpEnabled) {
					// DO Vehicle Jump
					vehicleDriverController.Jump();
					actionButtonSprites[2].spriteId = actionButtonSprites[2].GetSpriteIdByName( buttonIconJump+"_active");
				}
				else {
					// DO Vehicle Drive
					vehicleDriverController.Accelerate(true);
					actionButtonSprites[2].spriteId = actionButtonSprites[2].GetSpriteIdByName( buttonIconDrive+"_active");
				}
				return actionButtonButtons[2];
		    }
		}
		
		return null;
	}
	
	
	/// <summary>
	/// Animate the specified newPosition and delay.
	/// </summary>
	/// <param name='newPosition'>
	/// New position.
	/// </param>
	/// <param name='delay'>
	/// Delay.
	/// </param>
	private void Animate(Vector3 newPosition, bool delay) {
		// The position is local, so the move is relative to the parent and not to the world.
		Hashtable ht = new Hashtable();
		ht.Add("islocal", true);
		ht.Add("position", newPosition);
		ht.Add("time", 0.6f);
		if(delay == true) {
			ht.Add("delay", 0.5f);
		}
		iTween.MoveTo(gameObject, ht);
	}
}
