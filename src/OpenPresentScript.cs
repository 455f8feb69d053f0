/*
 * Singleton present graphic, hidden at Awake by turning off the renderer of every child
 * tk2dSprite, inactive ones included. ShowPresent puts it back at its starting local position and
 * shows it. HidePresent moves it to local (0, 20, 0) over 3 s, then hides the sprites.
 */
using UnityEngine;
using System.Collections;

public class OpenPresentScript : MonoBehaviour {
	static OpenPresentScript instance = null;
	
	tk2dSprite[] sprites;
	Vector3 startPosition;
	
	public OpenPresentScript() {
	}

    public static OpenPresentScript Instance {
        get {
            return instance;
        }
    }	


	// Use this for initialization
	void Awake () {
		instance = this;
		sprites = GetComponentsInChildren<tk2dSprite>(true);
		startPosition = transform.localPosition;
		
		ToggleVisibility(false);
	}
	
	void OnDestroy() {
        if (this.Equals(instance)) {
            instance = null;
		}
	}
	
	public void ShowPresent() {
		// Resetting the position undoes the upward move of an earlier HidePresent.
		transform.localPosition = startPosition;
		ToggleVisibility(true);
	}
	
	public void HidePresent() {
		StartCoroutine(CoHide());
	}
	
	void ToggleVisibility(bool show) {
		foreach(tk2dSprite _s in sprites) {
			_s.renderer.enabled = show;
		}
	}
	
	IEnumerator CoHide() {
		Hashtable htMoveTo = new Hashtable();
		htMoveTo.Add("position", Vector3.up * 20f);
		htMoveTo.Add("islocal", true);
		htMoveTo.Add("time", 3);
		
		iTween.MoveTo(gameObject, htMoveTo);
		
		yield return new WaitForSeconds(3);
		yield return null;
		
		ToggleVisibility(false);
	}
}
