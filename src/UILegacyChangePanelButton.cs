/*
 * On click, asks UILegacyManager to switch to changePanelTo.
 */
using UnityEngine;

public class UILegacyChangePanelButton : MonoBehaviour {
	
	public UILegacyPanelController changePanelTo = null;
	
	private void OnClick() {
		UILegacyManager.ChangePanel(changePanelTo);
	}
}
