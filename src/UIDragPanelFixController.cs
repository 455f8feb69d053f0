/*
 * Widens the scrolling panel's clip region to 1024 units at start on any device other than an
 * iPad.
 */
using UnityEngine;

public class UIDragPanelFixController : MonoBehaviour {
	
	private void Start()
	{
		if(!Utilities.IsIpad())
		{
			UIPanel scrollingPanel = GetComponent<UIPanel>();
			Vector4 clipRegion = scrollingPanel.baseClipRegion;
			clipRegion.z = 1024;
			scrollingPanel.baseClipRegion = clipRegion;
		}
	}
}
