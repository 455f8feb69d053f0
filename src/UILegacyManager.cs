/*
 * Runs the switch between panels under one UI root. ChangePanel starts CoChangePanel only when no
 * switch is running, so calls made during a switch are dropped, not queued. A switch disables the
 * old panel's buttons, waits for its Hide, may fade out and cleans it up. It then runs the new
 * panel's Init, moves every UIPanelSlider to it, waits for Show and enables its buttons. Panels
 * report that a step has ended by setting isDone.
 */
using UnityEngine;
using System.Collections;

public class UILegacyManager : MonoBehaviour {

	public UILegacyPanelController firstPanel = null;
	
	private static UILegacyManager instance = null;
	public static UILegacyManager Instance {
		get { return instance; }
	}
	private UILegacyPanelController[] panels;
	private UILegacyPanelController currentPanel = null;
	private UIPanelSlider[] panelSliders;

	/// <summary>
	/// Static, so the guard belongs to the class, not to one instance.
	/// </summary>
	private static bool isChangeingPanel = false;

	public static void ChangePanel(UILegacyPanelController newPanel) {
		if (!isChangeingPanel) {
			instance.StartCoroutine(instance.CoChangePanel(newPanel));
		}
	}
	
	private void Awake() {
		
		if (instance != null) {
			Debug.LogError("UIManager can only exist once");
			Destroy(gameObject);
			return;
		}
		
		instance = this;
		
		UIRoot uiRoot = GetComponent<UIRoot>();
		// Fixes NGUI's root scaling to a 640-pixel-high virtual screen at any resolution.
		uiRoot.manualHeight = uiRoot.maximumHeight = uiRoot.minimumHeight = 640;
	}
	
	private void Start() {
		panels = GetComponentsInChildren<UILegacyPanelController>(true);
		
		foreach(UILegacyPanelController panel in panels) {
			panel.DisableButtons();
		}
		
		panelSliders = FindObjectsOfType(typeof(UIPanelSlider)) as UIPanelSlider[];
		
		ChangePanel(firstPanel);
	}

	private void Update() {
		if (Input.GetKey(KeyCode.Escape)) {
			Application.Quit();
		}
	}

	private void OnDestroy () {
		if (Equals(instance)) {
			instance = null;
		}
	}
	
	private IEnumerator CoChangePanel(UILegacyPanelController newPanel) {		
		isChangeingPanel = true;
		
		// A fade runs if either the leaving or the arriving panel asks for one.
		bool shouldFade = (currentPanel != null && currentPanel.transition == UILegacyPanelController.Transition.Fade) || (newPanel != null && newPanel.transition == UILegacyPanelController.Transition.Fade);
		
		if(currentPanel != null) {
			currentPanel.DisableButtons();
			
			// isDone is cleared before Hide so the wait holds until the panel sets it again; the
			// base Hide sets it at once.
			currentPanel.isDone = false;
			currentPanel.Hide();
			
			while(!currentPanel.isDone) {
				yield return null;
			}
			
			if (shouldFade) {
				CameraFade.Instance.StartFade(Color.black, 0.5f);
				
				yield return new WaitForSeconds(0.5f);
                yield return null;
			}
			
			currentPanel.CleanUp();
		}
		
		if(newPanel != null) {
			newPanel.Init();
			
			// isDone is not cleared before Init, so this wait ends at once unless Init itself
			// clears it.
			while(!newPanel.isDone) {
				yield return null;
			}

			if (shouldFade) {
		
				foreach(UIPanelSlider panelSlider in panelSliders) {
					// While the screen is black, sliders jump straight to the new panel.
					panelSlider.ChangePanel(newPanel.transform, true);
				}
				
				CameraFade.Instance.StartFade(Color.clear, 0.5f);
				
				yield return new WaitForSeconds(0.5f);
			}
			else {
				foreach(UIPanelSlider panelSlider in panelSliders) {
					// Sliders jump only when there was no previous panel, as on the first switch;
					// otherwise they slide.
					panelSlider.ChangePanel(newPanel.transform, currentPanel == null);
				}
				
                
                bool isSlidePanelDone = false;
                // Every slider is checked each frame, and at least one frame passes even if all
                // are already done.
                while (!isSlidePanelDone) {
                    isSlidePanelDone = true;
                    foreach (UIPanelSlider panelSlider in panelSliders) {
                        if (!panelSlider.IsDone) {
                            isSlidePanelDone = false;
                        }
                    }
                    
                    yield return null;
                }
			}
			
			newPanel.isDone = false;
			newPanel.Show();
			
			while(!newPanel.isDone) {
				yield return null;
			}
			
			newPanel.EnableButtons();
		}
		
		currentPanel = newPanel;
		
		isChangeingPanel = false;
	}
}
