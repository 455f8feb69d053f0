/*
 * Passes a raycast hit on to the onClicked callback, giving it this object; the required
 * BoxCollider is what the ray hits.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class TrackActivatorController : MonoBehaviour, IRaycastReceiver
{
	public Action<TrackActivatorController> onClicked;
	
	public void OnRaycastHit() 
	{
	   if (onClicked != null)
	   {
	      onClicked.Invoke(this);
	   }
	}
}
