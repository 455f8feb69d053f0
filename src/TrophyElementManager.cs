/*
 * Keeps each piece's assembled position, tray position and placed flag in arrays indexed alike, in
 * the order Awake collected the pieces. Awake also leaves a black copy of each piece as the
 * outline to fill. Init must run after the pieces are scattered, since it records their positions
 * then as tray spots and shrinks them. PlaceTrophyElement later either snaps a dropped piece to
 * its assembled spot or sends it back to its tray spot.
 */
using UnityEngine;
using System.Collections;

public class TrophyElementManager : MonoBehaviour {
    
    /// <summary>
    /// Pieces in the tray draw at 0.6 of full size; MoveElement restores full size while a piece is
    /// dragged.
    /// </summary>
    private const float smallScale = 0.6f;

	private GameObject[] trophyElements;
	
	private Vector3[] originalLocalPositions;
    
    private Vector3[] trayLocalPositions;

	private bool[] isPlacedBools;

	private GameObject elementToMove;
	
	private Vector3 moveFrom;
	private Vector3 moveTo;
	private Vector3 moveTime;
	
	public void Init() {
        trayLocalPositions = new Vector3[trophyElements.Length];
        for (int i = 0; i < trophyElements.Length; i++) {
            GameObject trophyElement = trophyElements[i];
            
            trayLocalPositions[i] = trophyElement.transform.localPosition;
            
            tk2dSprite trophyElementSpirte = trophyElement.GetComponent<tk2dSprite>();
            trophyElementSpirte.Build();
            trophyElementSpirte.scale = new Vector3(smallScale, smallScale, smallScale);
        }
	}

    /// <summary>
    /// Stops any running tween on every piece.
    /// </summary>
    public void Remove() {
        foreach (GameObject trophyElement in trophyElements) {
            iTween.Stop(trophyElement);
        }
    }
    
    public void MoveElement(GameObject element) {
        iTween.Stop(element);
        element.GetComponent<tk2dSprite>().scale = Vector3.one;
        element.transform.localRotation = Quaternion.identity;
    }
	
	public void PlaceTrophyElement(GameObject trophyElement, float accuracy) {
		int elementID = GetElementID(trophyElement);
        // The test is in local space and strict: with an accuracy of 3, a piece (2, 2, 0) from its
        // spot (distance 2.83) snaps, but one (3, 0, 0) away does not.
        if (Vector3.Distance(trophyElement.transform.localPosition, originalLocalPositions[elementID]) < accuracy) {
			
			Utilities.GetAudioManager().PlayConnectSound();
			
			trophyElement.transform.localPosition = originalLocalPositions[elementID];
			isPlacedBools[elementID] = true;
		}
		else {
			// The piece flies back at 10 units per second, so a longer throw takes longer to
			// return.
			Move(trophyElement, trayLocalPositions[elementID]);
            trophyElement.GetComponent<tk2dSprite>().scale = Vector3.one * smallScale;
		}
	}
	
	public bool IsElementPlaced(GameObject trophyElement) {
		int elementID = GetElementID(trophyElement);
		return isPlacedBools[elementID];
	}
	
	/// <summary>
	/// Returns true on an empty piece list.
	/// </summary>
	public bool IsAllElementsPlaced() {
		foreach (bool isPlaced in isPlacedBools) {
			if (!isPlaced) {
				return false;
			}
		}
		return true;
	}
	
	public bool IsAnyElementPlaced() {
		foreach (bool isPlaced in isPlacedBools) {
			if (isPlaced) {
				return true;
			}
		}
		return false;
	}
    
    public GameObject[] GetAllTrophyElements() {
        return trophyElements;
    }
	
	private void Awake () {	
		
		ArrayList trophyElementList = new ArrayList();
		
		// Collects every descendant, not just direct children, so nested objects also become
		// pieces.
		Transform[] trophyElementTransforms = GetComponentsInChildren<Transform>();
		foreach (Transform childT in trophyElementTransforms) {
			if (childT.gameObject != gameObject) {
				trophyElementList.Add(childT.gameObject);
			}
		}
		
		trophyElements = trophyElementList.ToArray(typeof(GameObject)) as GameObject[];
		
		originalLocalPositions = new Vector3[trophyElements.Length];
		for (int i = 0; i < trophyElements.Length; i++) {
			originalLocalPositions[i] = trophyElements[i].transform.localPosition;
		}
		
		isPlacedBools = new bool[trophyElements.Length];
		for (int i = 0; i < trophyElements.Length; i++) {
			isPlacedBools[i] = false;
		}
		
		// The outlines are made after the arrays are filled, so they are not counted as pieces.
		CreateTemplate();
	}
    
    private void CreateTemplate() {
        foreach (GameObject trophyElement in trophyElements) {
            GameObject template = (GameObject)Instantiate(trophyElement);
            template.transform.parent = transform;
            // Each outline is offset one unit along z and put on layer 0, outside the mask the
            // builder's raycast uses.
            template.transform.position += Vector3.forward;
            template.layer = 0;
            template.GetComponent<tk2dSprite>().color = Color.black;
        }
    }

    /// <summary>
    /// Finds the element by reference with a linear search through the pieces.
    /// </summary>
    private int GetElementID(GameObject element) {
        for (int i = 0; i < trophyElements.Length; i++) {
            if (element == trophyElements[i]) {
                return i;
            }
        }
        Debug.LogError("Cannot place element. Can't find an ID for: " + element.name);
        return -1;
    }
	
	private void Move(GameObject trophyElement, Vector3 toPos) {
		iTween.MoveTo(trophyElement, iTween.Hash("position", toPos, "islocal", true, "speed", 10));
	}
}
