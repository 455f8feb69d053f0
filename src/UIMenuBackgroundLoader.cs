/*
 * Instantiates a UITexture prefab from Resources at path under this object, sizes it to 1136 by
 * 768, and destroys it on Unload. Awake picks up a texture that is already a child, so Unload can
 * remove that one too.
 */
using UnityEngine;

public class UIMenuBackgroundLoader : MonoBehaviour {
	
	public string path;
	private UITexture loadedTexture;
	
	public void Load()
	{
		loadedTexture = Instantiate(Resources.Load(path, typeof(UITexture))) as UITexture;
		loadedTexture.transform.parent = this.transform;
		loadedTexture.transform.localPosition = Vector3.zero;
		loadedTexture.MakePixelPerfect();
		loadedTexture.SetDimensions(1136, 768);
		loadedTexture.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
	}
	
	public void Unload()
	{
		if(loadedTexture!=null)
		{
			Destroy(loadedTexture.gameObject);
			loadedTexture = null;
		}
	}
	
	private void Awake()
	{
		loadedTexture = GetComponentInChildren<UITexture>();
	}
}
