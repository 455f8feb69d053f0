/*
 * Startup loader: sets the frame rate, gravity, resolution and half-resolution textures, waits a
 * frame, loads the menu scene additively, initialises its controller once loading finishes, then
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneController : MonoBehaviour {
		
	void Start () {
		Application.targetFrameRate = 60;
		Physics.gravity = Vector3.down * 30;
		
		Screen.SetResolution(960, 640, true);
		QualitySettings.masterTextureLimit = 1;
		
		StartCoroutine(CoLoadScene());
	}
	
	IEnumerator CoLoadScene()
	{
		yield return null;

		AsyncOperation async = Application.LoadLevelAdditiveAsync("MenuScene");
	    while (!async.isDone)
	    {
	        yield return null;
	    }
		
		(FindObjectOfType(typeof(MenuSceneController)) as MenuSceneController).Init(false);
		Destroy(gameObject);
	}
}
