/*
 * Removes its object except in development builds run outside the editor.
 */
using UnityEngine;

public class UICheatButton : MonoBehaviour {

	void Start () {
        if(!Debug.isDebugBuild || Application.isEditor) Destroy(gameObject);
	}
}
