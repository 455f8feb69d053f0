/*
 * Base for panels switched by UILegacyManager: subclasses supply Init and CleanUp and may override
 * Show and Hide, which by default finish at once. DisableButtons and EnableButtons toggle the
 * colliders of UIImageButtons and the isEnabled flag of UIButtons across all children, including
 * inactive ones.
 */
using UnityEngine;

public abstract class UILegacyPanelController : MonoBehaviour {
	
	public enum Transition {
		Slide = 0,
		Fade = 1,
	}
	
	public Transition transition = Transition.Slide;
	
	/// <summary>
	/// The manager clears this before Show or Hide and waits until it is true again, so an override
	/// that animates must set it when it finishes, or the switch stalls.
	/// </summary>
	[HideInInspector]
	public bool isDone = true;

	public abstract void Init();
	
	public abstract void CleanUp();
	
	public virtual void Show() {
		isDone = true;
	}
	
	public virtual void Hide() {
		isDone = true;
	}
	
	public virtual void DisableButtons() {
		UIImageButton[] imageButtons = GetComponentsInChildren<UIImageButton>(true);
		
		foreach(UIImageButton imageButton in imageButtons) {
			imageButton.collider.enabled = false;
		}
		
		UIButton[] nguiButtons = GetComponentsInChildren<UIButton>(true);
		
		foreach(UIButton nguiButton in nguiButtons) {
			nguiButton.isEnabled = false;
		}
	}

	public virtual void EnableButtons() {
		// Includes inactive children, as DisableButtons does.
		UIImageButton[] imageButtons = GetComponentsInChildren<UIImageButton>(true);
		
		foreach(UIImageButton imageButton in imageButtons) {
			imageButton.collider.enabled = true;
		}
		
		UIButton[] nguiButtons = GetComponentsInChildren<UIButton>(true);
		
		foreach(UIButton nguiButton in nguiButtons) {
			nguiButton.isEnabled = true;
		}
	}
}
