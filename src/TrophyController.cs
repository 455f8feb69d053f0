/*
 * Runs the touch puzzle of putting a trophy together. Init gathers the parts, makes a recoloured
 * silhouette copy of each on a background layer, and starts a coroutine that lets fingers drag
 * parts until every part is attached. The trophy then plays sounds, slides aside and spins until a
 * new tap, flies up, and, if the trophy panel is still showing, reports the build and lets
 * TrophyBuilderController clean up. Parts and silhouettes are parallel arrays, so an attached part
 * removes the silhouette at its own index.
 */
using UnityEngine;
using System.Collections;

public class TrophyController : MonoBehaviour
{
	[SerializeField] private float rotationSpeed = 10.0f;

	private TrophyPartController[] parts;
	private TrophyPartController[] silhouettes;
	private Transform silhouetteParent;

	private int trophyPartLayer;
	private Camera trophyCamera;

	private bool isRotating = false;

	/// <summary>
	/// One slot per finger id; ids 0 to 9 are tracked and higher ids are ignored.
	/// </summary>
	private TrophyPartController[] touchedParts = new TrophyPartController[10];

	#region Properties

	public TrophyPartController[] Parts
	{
		get
		{
			return parts;
		}
	}

	#endregion

	#region MonoBehaviour

	private void Awake()
	{
		// A bit mask for raycasts, not a layer index.
		trophyPartLayer = (1 << LayerMask.NameToLayer("Trophy Part"));
	}

	#endregion

	#region Visible Methods

	public void Init(Material colorableMaterial, Camera trophyCamera)
	{
		this.trophyCamera = trophyCamera;

		// Find trophy parts
		parts = GetComponentsInChildren<TrophyPartController>(true);

		foreach(TrophyPartController tpc in parts)
		{
			tpc.Init();
			tpc.OnTrophyPartAttached += OnPartAttached;
		}

		InitSilhouettes(colorableMaterial);

		// Prepare for all fingers to possibly be moving their respective parts
		touchedParts = new TrophyPartController[touchedParts.Length];

		StartCoroutine("CoBuildingPhase");
	}

	#endregion

	#region Hidden Methods

	private void InitSilhouettes(Material colorableMaterial)
	{
		// Instantiate silhouette parts
		silhouetteParent = new GameObject("Silhouette").transform;
		silhouetteParent.parent = transform;
		silhouetteParent.localPosition = Vector3.zero;
		silhouetteParent.localRotation = Quaternion.identity;
		silhouetteParent.localScale = Vector3.one;

		silhouettes = new TrophyPartController[parts.Length];
		for(int i = 0; i < parts.Length; i++)
		{
			// Copies of the parts made after their Init, placed where each part is at this moment.
			silhouettes[i] = (TrophyPartController)Object.Instantiate(parts[i]);
			silhouettes[i].transform.parent = silhouetteParent;
			silhouettes[i].transform.position = parts[i].transform.position;
			silhouettes[i].transform.rotation = parts[i].transform.rotation;
			silhouettes[i].transform.localScale = parts[i].transform.localScale;
			silhouettes[i].Init();
			silhouettes[i].SetMaterial(colorableMaterial);

			Transform[] ts = silhouettes[i].GetComponentsInChildren<Transform>();
			foreach(Transform t in ts)
			{
				// The background layer keeps silhouettes out of the trophyPartLayer raycast, so
				// touches only pick up real parts.
				t.gameObject.layer = LayerMask.NameToLayer("Trophy Part Background");
			}
		}
	}

	#endregion

	#region Buiding Trophy Method

	private IEnumerator CoBuildingPhase()
	{
		yield return new WaitForSeconds(0.4f);

		while(!IsAllPartsAttached())
		{
			UpdatePartPositions();
			yield return null;
		}

		SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Gift);
		SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.Yay);

		Go.to(transform, 1.0f, new GoTweenConfig()
			.localPosition(new Vector3(5.0f, transform.localPosition.y, transform.localPosition.z), false)
			.setEaseType(GoEaseType.BackInOut));
		isRotating = true;

		yield return new WaitForSeconds(1.0f);

		float currentSpeed = 0.0f;
		while(isRotating)
		{
			UpdateHasTapped();

			// Speed grows by rotationSpeed each second up to rotationSpeed degrees per second;
			// with 10, full speed comes after one second.
			currentSpeed = Mathf.Clamp(currentSpeed + Time.deltaTime * rotationSpeed, 0.0f, rotationSpeed);
			transform.Rotate(Vector3.up, currentSpeed * Time.deltaTime, Space.World);
			yield return null;
		}

		Go.to(transform, 0.4f, new GoTweenConfig()
			.position(Vector3.up * 20.0f, true)
			.setEaseType(GoEaseType.ExpoIn));

		yield return new WaitForSeconds(0.4f);

		// Reports only while the trophy panel is current and no panel change is under way.
		if(!UIManager.IsChangingPanel && UIManager.Instance.CurrentPanel.Equals(UITrophyPanelController.Instance))
		{
			UITrophyPanelController.Instance.OnTrophyBuild();
			// CleanUp destroys this trophy's GameObject.
			TrophyBuilderController.Instance.CleanUp();
		}
	}

	private void UpdateHasTapped()
	{
		for(int i = 0; i < Input.touchCount; i++)
		{
			if(Input.GetTouch(i).phase == TouchPhase.Began)
			{
				isRotating = false;
			}
		}
	}

	/// <summary>
	/// Handles each finger slot in this order every frame: a new touch grabs an unattached part
	/// under it, a lifted finger sends its part back, and a held finger drags its part.
	/// </summary>
	private void UpdatePartPositions()
	{
		Touch[] activeTouches = Input.touches;
		for(int i = 0; i < touchedParts.Length; i++)
		{
			// Find matching finger
			Touch? activeTouch = null;

			for(int t = 0; t < activeTouches.Length; t++)
			{
				if(activeTouches[t].fingerId == i)
				{
					activeTouch = activeTouches[t];
				}
			}
			
			// If fingers touch is added, find part
			if(activeTouch.HasValue && touchedParts[i] == null)
			{
				touchedParts[i] = FindSubPartFromScreenPos(activeTouch.Value.position);
			}

			// If finger is removed, fly part back
			if(!activeTouch.HasValue && touchedParts[i] != null)
			{
				touchedParts[i].FlyBack();
				touchedParts[i] = null;
			}

			// If part is found, update it as long as it isn't attached already
			if(activeTouch.HasValue && touchedParts[i] != null && !touchedParts[i].IsAttached)
			{
				MovePart(touchedParts[i], activeTouch.Value.position);
			}
		}
	}

	private TrophyPartController FindSubPartFromScreenPos(Vector3 screenPos)
	{
		Ray ray = trophyCamera.ScreenPointToRay(screenPos);

		RaycastHit hit;

		// Casts up to 100 units against trophy parts only; the TrophyPartController must be on the
		// hit collider's own object.
		if(Physics.Raycast(ray, out hit, 100.0f, trophyPartLayer))
		{
			TrophyPartController subPart = hit.collider.GetComponent<TrophyPartController>();

			// Attached parts can't be picked up again.
			if(!subPart.IsAttached)
			{
				return subPart;
			}
		}

		return null;
	}

	private void MovePart(TrophyPartController part, Vector3 inputPosition)
	{
		part.UpdatePosition(trophyCamera, inputPosition);
	}

	private bool IsAllPartsAttached()
	{
		// An empty parts array counts as all attached.
		for(int i = 0; i < parts.Length; i++)
		{
			if(!parts[i].IsAttached)
			{
				return false;
			}
		}

		return true;
	}

	private void OnPartAttached(TrophyPartController trophyPartController)
	{
		int trophyPartIndex = GetTrophyPartIndex(trophyPartController);
		
		if(trophyPartIndex != -1
			&& silhouettes[trophyPartIndex] != null)
		{
			// Destroy silhouette
			Object.Destroy(silhouettes[trophyPartIndex].gameObject);
		}
	}

	private int GetTrophyPartIndex(TrophyPartController trophyPartController)
	{
		for(int i = 0; i < parts.Length; i++)
		{
			if(parts[i] == trophyPartController)
			{
				return i;
			}
		}

		return -1;
	}

	#endregion
}
