/*
 * Rebuilds the driving buttons from the controls that a vehicle's parts declare, one button per
 * control. Each button is parented under a left, center or right anchor and spaced by how many
 * children that anchor already has. The mini-figure button goes to the top slot when any control
 * is left-anchored, and to the bottom otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIControlPanelController : MonoBehaviour
{
	private static UIControlPanelController instance;
	
	[SerializeField]
	[Header("Left")]
	private Transform leftAnchor;
	
	[Header("Center")]
	[SerializeField]
	private Transform centerAnchor;
	
	[Header("Right")]
	[SerializeField]
	private Transform rightAnchor;
	
	[Header("Minifig")]
	[SerializeField]
	private Transform topMinifigButton;
	[SerializeField]
	private Transform bottomMinifigButton;
	
	[SerializeField]
	[Header("Prefabs")]
	private UIControlButtonController[] prefabs;
	
	private UIControlButtonController[] controllers;

	public static UIControlPanelController Instance
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if(Equals(instance))
		{
			instance = null;
		}
	}

	public void Init(VehiclePartController[] partControllers)
	{
		if(controllers != null)
		{
			for(int i=0; i<controllers.Length; i++)
			{
				// Immediate destruction keeps old buttons out of anchor.childCount, which spaces
				// the new ones.
				DestroyImmediate(controllers[i].gameObject);
			}
		}

		List<UIControlButtonController> controls = new List<UIControlButtonController>();

		bool minifigAtTop = false;
		
		foreach(VehiclePartController partController in partControllers)
		{
			foreach(VehiclePartControlData controlData in partController.Controls)
			{
				if(controlData.Anchor == ControlButtonAnchor.Left)
				{
					minifigAtTop = true;
				}

				controls.Add(InitController(controlData));
			}
		}

		controllers = controls.ToArray();

		topMinifigButton.gameObject.SetActive(minifigAtTop);
		bottomMinifigButton.gameObject.SetActive(!minifigAtTop);
	}

    public void PressMiniFigBtn()
    {
        MiniFigureAnimationController.Instance.PlaySmileAndWave(true);
    }

	private UIControlButtonController InitController(VehiclePartControlData data)
	{
		Transform anchor = GetAnchorTransform(data.Anchor);

		float posX = 100f;
        const float kDistanceBetweenButtons = 200f;
		
		// The first button under an anchor sits at 100, the next at 300, then 500; any other child
		// of the anchor also counts.
		posX += anchor.childCount * kDistanceBetweenButtons; // spacing
		
		switch(data.Anchor)
		{
            case ControlButtonAnchor.Left:
                // do nothing
                break;

            case ControlButtonAnchor.Right:
                // Right-anchored buttons mirror to negative x; center ones keep positive offsets
                // as left ones do.
                posX *= -1;
                break;

            default:
                break;
		}
		
		// Uses the first prefab whose Type matches.
		UIControlButtonController controller = (UIControlButtonController)Instantiate(GetPrefab(data.Type));
		controller.transform.parent = anchor;
		controller.transform.localScale = Vector3.one;
		controller.transform.localPosition = new Vector3(posX, 100f, 0f);
		
		return controller;
	}
	
	private UIControlButtonController GetPrefab(ControlButtonType type)
	{
		foreach(UIControlButtonController prefab in prefabs)
		{
			if(prefab.Type == type)
			{
				return prefab;
			}
		}
		
		// No prefab has the requested type.
		return null;
	}

	private Transform GetAnchorTransform(ControlButtonAnchor anchor)
	{
		switch(anchor)
		{
			case ControlButtonAnchor.Left:
				return leftAnchor;
			case ControlButtonAnchor.Center:
				return centerAnchor;
			case ControlButtonAnchor.Right:
				return rightAnchor;
			default:
				return null;
		}
	}
}
