// Stand-in for NGUI (written for this project from its callers): UIWidget, UISprite, UITexture, UIAtlas, UIButton, UIImageButton.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int width, height;

	public float alpha { get { return color.a; } set { color.a = value; } }

	// The native size is not known here; the scale goes back to unit size (keeping its sign), as the widget's size is its width/height.
	public void MakePixelPerfect()
	{
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(s.x < 0f ? -1f : 1f, s.y < 0f ? -1f : 1f, 1f);
	}

	public void SetDimensions(int w, int h) { width = w; height = h; }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UITexture : UIWidget { }

public class UIAtlas : MonoBehaviour { }

public class UIImageButton : MonoBehaviour { }

public class UIButton : MonoBehaviour
{
	bool state = true;

	// A disabled button takes no touches: its collider is switched off.
	public bool isEnabled
	{
		get { return collider != null ? collider.enabled : state; }
		set { state = value; if (collider != null) collider.enabled = value; }
	}
}
