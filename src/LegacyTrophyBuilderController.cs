/*
 * Runs a drag-and-drop puzzle: the pieces of a trophy prefab are lined up in a column at one side,
 * and the player drags them back into their spots by touch. Init starts CoInit, which first waits
 * for CoCleanUp to remove any previous trophy. It then instantiates the prefab under this object,
 * scatters and animates the pieces, and starts CoUpdate repeating every 0.02 seconds, while
 * ShakeRandomPiece repeats every 3 seconds. CoUpdate keeps one held piece per finger in two arrays
 * indexed by finger ID and passes drops to the TrophyElementManager, which decides whether a piece
 * snaps in. When every piece is placed, TrophyCompleted stops both repeating calls and raises
 * OnTrophyComplete; CleanUp clears IsDone, which CoCleanUp sets again once teardown ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LegacyTrophyBuilderController : MonoBehaviour {
	public delegate void EventHandler();
    public event EventHandler OnTrophyComplete;
	
	/// <summary>
	/// Finger IDs 0 to 10 are tracked; CoUpdate looks touches up by slot index, so a touch with a
	/// higher fingerId is never read.
	/// </summary>
	private const int maxFingers = 11;
	
	/// <summary>
	/// Awake sets this without a check, so the most recently awakened controller is returned;
	/// OnDestroy clears it only if it still points at this one.
	/// </summary>
	private static LegacyTrophyBuilderController instance;
	public static LegacyTrophyBuilderController Instance {
		get { return instance; }
	}
	
	private TrophyElementManager trophyElementManager;
    private int trophyElementLayer;
	
	private GameObject activeTrophyElement;
	private Transform activeTrophyElementTransform;
	private bool isTapped;
	private bool isDone;
	public bool IsDone {
		get { return isDone; }
	}
	
	/// <summary>
	/// Slots are indexed by a touch's fingerId; a non-null entry is the piece that finger is
	/// dragging, and touchedTransforms holds the same object's transform.
	/// </summary>
	private GameObject[] touchedGameObjects = new GameObject[maxFingers];
	private Transform[] touchedTransforms = new Transform[maxFingers];
	
	private void Awake () {
        instance = this;
        
        // NameToLayer gives a layer index, and shifting 1 by it gives the bit mask Physics.Raycast
        // takes, so layer 9 becomes 512.
        trophyElementLayer = 1 << LayerMask.NameToLayer("Trophy Element");
	}
	
	private void OnDestroy() {
		if(Equals(instance)) {
			instance = null;
		}
	}
		
	public void Init(GameObject trophyPrefab) {
        StartCoroutine(CoInit(trophyPrefab));
        
        // The shake schedule starts now, first firing after 3 seconds, while CoInit may still be
        // waiting for the old trophy to leave.
        InvokeRepeating("ShakeRandomPiece", 3.0f, 3.0f);
	}

	public void CleanUp() {
        // This halts a CoInit still in progress; CoUpdate is an invoke, not a coroutine, and keeps
        // repeating until CoCleanUp cancels it after the fly-out.
        StopAllCoroutines();
        
        CancelInvoke("ShakeRandomPiece");
		
		// Callers can poll IsDone: it is false until CoCleanUp has removed the old trophy and
		// unloaded unused assets.
		isDone = false;
		StartCoroutine(CoCleanUp());
	}
	
	/// <summary>
	/// The copy is parented at this object's origin; its TrophyElementManager is stored so CoInit
	/// can read its piece list straight after.
	/// </summary>
	private void CreateTrophy(GameObject trophyPrefab) {
		GameObject trophyInstance = (GameObject)Instantiate(trophyPrefab);
		trophyInstance.transform.parent = transform;
		trophyInstance.transform.localPosition = Vector3.zero;
		
		trophyElementManager = trophyInstance.GetComponent<TrophyElementManager>();
	}
    
    /// <summary>
    /// Shuffles the pieces and stacks them at local x 12, spaced evenly from y -6 to y 6. With 5
    /// pieces, addY is 12 / 4 = 3, giving y -6, -3, 0, 3 and 6; each piece keeps its z.
    /// </summary>
    private void ScatterTrophyElements(GameObject[] trophyElements)
    {        
        // Shuffle
        ArrayList shuffledTrophyElements = new ArrayList();
        foreach (GameObject trophyElement in trophyElements)
        {
            shuffledTrophyElements.Add(trophyElement);
        }
        Utilities.ShuffleArray(shuffledTrophyElements);
        
        float startY = -6;
        float addY = 12 / ((float)(shuffledTrophyElements.Count - 1));
        for (int i = 0; i < shuffledTrophyElements.Count; i++)
        {
            Vector3 localPosition = ((GameObject)shuffledTrophyElements[i]).transform.localPosition;
            localPosition.x = 12;
            localPosition.y = startY + addY * i;
            ((GameObject)shuffledTrophyElements[i]).transform.localPosition = localPosition;
        }
    }

    /// <summary>
    /// Each finger slot meets one of three cases against this tick's touch: pick up, drag while
    /// held, or drop on release. The slot is read into touchedGameObject before pick-up, so a piece
    /// grabbed this tick first follows the finger on the next tick.
    /// </summary>
    private void CoUpdate () {
		
		// Completion is checked first, so the tick after the last placement finishes the trophy
		// and handles no touches.
		if(trophyElementManager.IsAllElementsPlaced()) {
			TrophyCompleted();
			return;
		}
		
        
        for (int i = 0; i < touchedGameObjects.Length; i++) {
            GameObject touchedGameObject = touchedGameObjects[i];
            Touch? touch = GetTouch(i);
            
            if (touchedGameObject == null && touch != null) {
                Ray ray = VehicleBuildCameraController.Instance.camera.ScreenPointToRay(touch.Value.position);
                RaycastHit hit;
                // Only the trophy element layer is hit, so the black outline copies, which
                // TrophyElementManager puts on layer 0, are ignored.
                if (Physics.Raycast(ray, out hit, float.MaxValue, trophyElementLayer)) {
                    GameObject gameObject = hit.collider.gameObject;
                    if (!trophyElementManager.IsElementPlaced(gameObject)) {
                        Utilities.GetAudioManager().PlayButtonSound();
                        
                        touchedGameObjects[i] = gameObject;
                        touchedTransforms[i] = gameObject.transform;
                        
                        // MoveElement stops any running tween on the piece and restores full scale
                        // and zero rotation, so a piece grabbed mid-shake or mid-flight is taken
                        // over at once.
                        trophyElementManager.MoveElement(gameObject);
                    }
                }
            }
            
            if (touchedGameObject != null && touch != null) {
                Vector3 newPos = VehicleBuildCameraController.Instance.camera.ScreenToWorldPoint(touch.Value.position);
                // Only x and y follow the finger; the piece keeps its depth.
                Vector3 pos = touchedTransforms[i].position;
                pos.x = newPos.x;
                pos.y = newPos.y;
                touchedTransforms[i].position = pos;
            }
            
            if (touchedGameObject != null && touch == null) {
                // Two fingers can hold the same piece, and it is dropped only when the last of
                // them lets go.
                if (!IsOtherFingersTouching(touchedGameObject, i)) {
                    // The piece snaps if it lies within 3 local units of its spot; otherwise it
                    // flies back to its tray spot.
                    trophyElementManager.PlaceTrophyElement(touchedGameObject, 3.0f);
                }
                
                touchedGameObjects[i] = null;
                touchedTransforms[i] = null;
            }
        }
	}
    
    /// <summary>
    /// Returns this frame's touch whose fingerId equals the slot index, or null when that finger is
    /// up; CoUpdate treats null on a held slot as a release.
    /// </summary>
    private Touch? GetTouch(int fingerID) {
        Touch[] touches = Input.touches;
        foreach (Touch touch in touches) {
            if (touch.fingerId == fingerID) {
                return touch;
            }
        }
        
        return null;
    }
    
    private bool IsOtherFingersTouching(GameObject touchedGameObject, int curFingerID) {
        for (int i = 0; i < touchedGameObjects.Length; i++) {
            if (i != curFingerID && touchedGameObject == touchedGameObjects[i]) {
                return true;
            }
        }
        
        return false;
    }
	
	private void TrophyCompleted() {
		// Cancelling CoUpdate stops it calling this method again on later ticks.
		CancelInvoke("CoUpdate");
        
        CancelInvoke("ShakeRandomPiece");
		
		Utilities.GetAudioManager().PlayYaaaySound();
		
		iTween.PunchScale(trophyElementManager.gameObject, Vector3.one * 0.3f, 2.0f);

        OnTrophyComplete();
        
        FlurryController.Instance.StopTrophyBuilding(false);
	}

    private IEnumerator CoInit(GameObject trophyPrefab) {
        
        // Waiting here keeps one trophy at a time; CoCleanUp also sets isDone, so IsDone is
        // already true while the new trophy animates in.
        yield return StartCoroutine(CoCleanUp());
        
        activeTrophyElement = null;
		activeTrophyElementTransform = null;
		isTapped = false;
		
		CreateTrophy(trophyPrefab);
        GameObject[] trophyElements = trophyElementManager.GetAllTrophyElements();
		
		ScatterTrophyElements(trophyElements);
        // Init runs after ScatterTrophyElements because it records each piece's current local
        // position as its tray spot.
        trophyElementManager.Init();
		
		// The trophy is lifted 20 units and tweened down 20 with a bounce over 0.8 seconds, so it
		// ends where CreateTrophy put it.
		trophyElementManager.transform.position += Vector3.up * 20;
        
        iTween.MoveBy(trophyElementManager.gameObject, iTween.Hash("amount", Vector3.down * 20, "easetype", iTween.EaseType.easeOutBounce, "time", 0.8f) );
		

        for (int i = 0; i < trophyElements.Length; i++) {
            
            // Each piece is pushed 10 units right and slides back over 0.4 seconds, one after
            // another: piece 0 starts after 1 second, piece 3 after 1.3.
            trophyElements[i].transform.Translate(Vector3.right * 10);
            iTween.MoveBy(trophyElements[i].gameObject, iTween.Hash("amount", Vector3.left * 10, "time", 0.4f, "delay", 1 + i * 0.1f));
		
		}

		
		// The first tick runs at once while pieces are still sliding; a piece grabbed then has its
		// tween stopped by MoveElement.
		InvokeRepeating("CoUpdate", 0.0f, 0.02f);
        
        Dictionary<string, string> flurryParameters = new Dictionary<string, string>();
        flurryParameters.Add(LEGOFlurryEventNames.TROPHY, trophyPrefab.name);
        FlurryController.Instance.StartTrophyBuilding(flurryParameters, false);
	}
	
	/// <summary>
	/// If a trophy exists, it flies up 20 units over 0.4 seconds; after that wait plus a frame,
	/// CoUpdate is cancelled, the trophy destroyed and unused assets unloaded. Without a trophy,
	/// only isDone is set.
	/// </summary>
	private IEnumerator CoCleanUp() {
		
		if(trophyElementManager != null) {
			iTween.MoveBy(trophyElementManager.gameObject, iTween.Hash("amount", Vector3.up * 20, "easetype", iTween.EaseType.easeInExpo, "time", 0.4f) );
            
            yield return new WaitForSeconds(0.4f);
            
            yield return null;
            
			CancelInvoke("CoUpdate");
			Destroy(trophyElementManager.gameObject);
			
			AsyncOperation async = Resources.UnloadUnusedAssets();
			while(!async.isDone) {
				yield return null;
			}
		}
		
		isDone = true;
	}

    /// <summary>
    /// Skips its turn while any finger holds a piece. Otherwise it shuffles all pieces and shakes
    /// the first unplaced one by 10 degrees around z for 1 second; once all are placed, nothing
    /// shakes.
    /// </summary>
    private void ShakeRandomPiece() {
        
        if (activeTrophyElementTransform != null) {
            return;
        }
        
        foreach (Transform touchedTransform in touchedTransforms) {
            if (touchedTransform != null) {
                return;
            }
        }
        
        GameObject[] trophyElements = trophyElementManager.GetAllTrophyElements();
        
        // Shuffle
        ArrayList shuffledTrophyElements = new ArrayList();
        foreach (GameObject trophyElement in trophyElements)
        {
            shuffledTrophyElements.Add(trophyElement);
        }
        Utilities.ShuffleArray(shuffledTrophyElements);
        
        
        foreach (GameObject trophyElement in shuffledTrophyElements) {
            if (!trophyElementManager.IsElementPlaced(trophyElement)) {
                iTween.ShakeRotation(trophyElement, Vector3.forward * 10, 1);
                return;
            }
        }
    }
}
