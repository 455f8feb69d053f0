/*
 * Drives the garage door's Animation as a singleton. OpenDoor plays it after a 0.4 second delay.
 * ForceClosed stops it and moves the door back to the local position recorded in Awake. In Update,
 * the A key calls OpenDoor and the S key calls ForceClosed.
 */
using UnityEngine;
using System.Collections;

public class GarageTrackController : MonoBehaviour
{
   private static GarageTrackController instance;
	public static GarageTrackController Instance
	{
		get { return instance; }
	}

	[SerializeField] private Animation doorAnimation;
	
	private Vector3 initialLocalPosition = Vector3.zero;
	
	private void Awake()
	{
	   instance = this;
	   // Recorded before the animation ever plays, so ForceClosed can restore the closed pose.
	   initialLocalPosition = doorAnimation.transform.localPosition;
	}

	private void OnDestroy()
	{
		if (Equals(instance))
		{
			instance = null;
		}
	}

	private void Update()
	{
		if (Input.GetKeyUp(KeyCode.A))
		{
			OpenDoor();
		}
		
		if (Input.GetKeyUp(KeyCode.S))
		{
			ForceClosed();
		}
	}

	public void OpenDoor()
	{
		StartCoroutine(CoOpenDoor());
	}
	
	public void ForceClosed()
	{
		doorAnimation.Stop();
		doorAnimation.transform.localPosition = initialLocalPosition;
	}
	
	private IEnumerator CoOpenDoor()
	{
	   yield return new WaitForSeconds(0.4f);
	   doorAnimation.Play();
	}
}
