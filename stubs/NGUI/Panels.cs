// Stand-in for NGUI (written for this project from its callers): UIRoot, UIPanel, UIScrollView, UIDragScrollView, SpringPanel.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720, minimumHeight = 320, maximumHeight = 1536;

	public int activeHeight { get { return Mathf.Clamp(Screen.height, minimumHeight, maximumHeight); } }

	// The UI camera sees two world units of height: the root scales UI units to fit.
	void Update() { transform.localScale = Vector3.one * (2f / activeHeight); }
}

public class UIPanel : MonoBehaviour
{
	public Vector4 baseClipRegion;
	public Vector2 clipOffset;

	public Vector2 GetViewSize() { return new Vector2(baseClipRegion.z, baseClipRegion.w); }
}

public class UIScrollView : MonoBehaviour
{
	public UIPanel panel { get { return GetComponent<UIPanel>(); } }

	// Scrolls back to the start: the panel moves back by what it was dragged and its clip region goes back with it.
	public void ResetPosition()
	{
		UIPanel p = panel;
		transform.localPosition += (Vector3)p.clipOffset;
		p.clipOffset = Vector2.zero;
	}
}

// Forwards the drags on its object to the scroll view above it; the host sends no NGUI drags, so it holds nothing.
public class UIDragScrollView : MonoBehaviour { }

// Springs a panel's local position to a target (time-scale independent); the clip region stays in place on screen.
public class SpringPanel : MonoBehaviour
{
	Vector3 target;
	float strength;

	public static void Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>() ?? go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
	}

	void Update()
	{
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - System.MathF.Exp(-strength * Time.unscaledDeltaTime));
		if ((after - target).sqrMagnitude < 0.01f) { after = target; enabled = false; }
		transform.localPosition = after;
		UIPanel p = GetComponent<UIPanel>();
		if (p != null) p.clipOffset = new Vector2(p.clipOffset.x - after.x + before.x, p.clipOffset.y - after.y + before.y);
	}
}
