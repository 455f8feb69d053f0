using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UnlockedContentPresenterController : MonoBehaviour {
	private static UnlockedContentPresenterController instance;
	
	#region Public methods and properties
	public static UnlockedContentPresenterController Instance { get { return instance; } }
	#endregion
	
	#region Monobehaviour messages
	void Awake() {
		// Singelton
		instance = this;
	}

	void OnDestroy() {
		// Singelton
		if (Equals(instance)) {
			instance = null;
		}
	}
	#endregion
	
	/// <summary>
	/// Shows an unlocked part sliding in and spinning for 4 s, then flies it up and destroys it;
	/// tweens ignore time scale so it still runs while paused.
	/// </summary>
	public IEnumerator CoShowUnlockedContent(IUnlockableData unlockableData) {
		GameObject unlockableGameObject;
		if (unlockableData is VehiclePartData) {
			// Load the prefab and spawn a duplicate instance
			GameObject prefab = (GameObject)((VehiclePartData)unlockableData).Load();
			unlockableGameObject = (GameObject)Instantiate(prefab);
		} else {
			unlockableGameObject = ((MiniFigurePartData)unlockableData).GetGameObject();
		}
		
		// NGUI + diffuse shadows = nasty, so we turn 'em off
		Renderer[] renderers = unlockableGameObject.GetComponentsInChildren<Renderer>(true);
		foreach (Renderer childRenderer in renderers) {
			childRenderer.receiveShadows = childRenderer.castShadows = false;
		}
		
		// Parent it to our self
		unlockableGameObject.transform.parent = transform;
		
		// Scale it depending on the content type
		unlockableGameObject.transform.localScale = unlockableData is VehiclePartData ? Vector3.one : Vector3.one * 2;

		// Offset the new vehicle part so it appear not in view
		unlockableGameObject.transform.localPosition = Vector3.back * 2;
		unlockableGameObject.transform.localRotation = Quaternion.identity;
		
		// Make special modifier adjustment to offset (for certain parts like eggs in miniome that werent
		// correct placed in the first place)
		unlockableGameObject.transform.position += unlockableData.UnlockOffsetPosition;
		
		// Slide the vehicle part to the middle of the screen
		Vector3 newPosition = unlockableGameObject.transform.localPosition;
		newPosition.x = 0;
		Go.to(unlockableGameObject.transform, .4f, new GoTweenConfig().localPosition(newPosition).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).setEaseType(GoEaseType.BackOut));
		Go.to(unlockableGameObject.transform, 4f, new GoTweenConfig().localEulerAngles(new Vector3(0, 0, -500), true).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));
		
		// Show it for a few seconds
		yield return StartCoroutine(FFTools.CoWait(4f));
		
		// Start movine upwards, object might be off screen if shown off
		Go.to(unlockableGameObject.transform, .5f, new GoTweenConfig().position(Vector3.up * 20f, true).setUpdateType(GoUpdateType.TimeScaleIndependentUpdate).setEaseType(GoEaseType.BackIn));
		yield return StartCoroutine(FFTools.CoWait(.5f));
		// An extra frame so the final tween step lands before the object is destroyed.
		yield return null;
		
		Destroy(unlockableGameObject.gameObject);
		if (unlockableData is VehiclePartData) {
			((VehiclePartData)unlockableData).Unload();
		}
	}
}
