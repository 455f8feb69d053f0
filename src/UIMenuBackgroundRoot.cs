/*
 * Loads and unloads every UIMenuBackgroundLoader below this object, inactive ones included,
 * through a static Instance. Unloading runs as a coroutine that waits for
 * Resources.UnloadUnusedAssets before setting IsDone. Awake also fixes the UIRoot height at 640.
 */
using UnityEngine;
using System.Collections;

public class UIMenuBackgroundRoot : MonoBehaviour
{
	private static UIMenuBackgroundRoot instance;
	
	public static UIMenuBackgroundRoot Instance
	{
		get
		{
			return instance;
		}
	}
	
	private UIMenuBackgroundLoader[] backgroundLoaders;
	
	private bool isDone;
	
	public bool IsDone
	{
		get
		{
			return isDone;
		}
	}
	
	private void Awake()
	{
		instance = this;
		// Passing true also collects loaders on inactive children.
		backgroundLoaders = GetComponentsInChildren<UIMenuBackgroundLoader>(true);
		UIRoot root = GetComponent<UIRoot>();
		root.manualHeight = root.maximumHeight = root.minimumHeight = 640;
	}
	
	private void OnDestroy()
	{
		if(this.Equals(instance))
		{
			instance = null;
		}
	}
	
	public void Load()
	{
		// Load runs synchronously, so callers only see IsDone as false while an Unload is in
		// progress.
		isDone = false;
		foreach(UIMenuBackgroundLoader loader in backgroundLoaders)
		{
			loader.Load();
		}
		isDone = true;
	}
	
	public void Unload()
	{
		StartCoroutine(CoUnload());
	}
	
	private IEnumerator CoUnload()
	{
		isDone = false;
		foreach(UIMenuBackgroundLoader loader in backgroundLoaders)
		{
			loader.Unload();
		}
		yield return Resources.UnloadUnusedAssets();
		isDone = true;
	}
}
