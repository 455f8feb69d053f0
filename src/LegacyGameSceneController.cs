/*
 * Scene singleton: its Awake measures the world borders, and it hands a built vehicle to
 * LevelSceneController to start a level. Instance is cleared only if it still points here.
 */
using System;
using UnityEngine;

public class LegacyGameSceneController : MonoBehaviour {
    static LegacyGameSceneController instance = null;
	
	public LevelSceneController 	levelSceneController;
	
	GameObject						currentScene;
	
	public LegacyGameSceneController() {}
	
	public static LegacyGameSceneController Instance {
        get {
            return instance;
        }
    }	

	void Awake () {
		instance = this;
		DisplayInfo.Init();
	}
	
	void OnDestroy() {
        if (this.Equals(instance)) {
            instance = null;
		}
	}
	
	public void ShowLevelScene(GameObject vehicle) {
		levelSceneController.InitLevel(vehicle);
	}
}
