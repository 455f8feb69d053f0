/*
 * Lights one group at a time for changeTime seconds each, cycling while active; Deactivate, which
 * also runs on Awake, switches every light off.
 */
using UnityEngine;

public class TrackLights : MonoBehaviour
{
	[System.Serializable]
	public struct Group
	{
		public Light[] lights;

		public void SetEnabled(bool enabled)
		{
			for(int i = 0; i < lights.Length; i++)
			{
				lights[i].enabled = enabled;
			}
		}
	}

	[SerializeField] private Group[] groups = new Group[0];
	[SerializeField] private float changeTime = 0.5f;

	private bool isActive = false;
	private float time = 0;

	#region MonoBehaviour

	private void Awake()
	{
		Deactivate();
	}

	private void Update()
	{
		if(!isActive)
		{
			return;
		}

		// Time wraps over a full cycle; with changeTime 0.5 and three groups the cycle is 1.5 s,
		// and time 1.2 lights group 2.
		time = (time + Time.deltaTime) % (changeTime * groups.Length);
		int index = Mathf.FloorToInt(time / changeTime);

		for(int i = 0; i < groups.Length; i++)
		{
			groups[i].SetEnabled(i == index);
		}
	}

	#endregion

	#region Visibile Methods

	public void Activate()
	{
		isActive = true;
		time = 0;
	}

	public void Deactivate()
	{
		isActive = false;

		for(int i = 0; i < groups.Length; i++)
		{
			groups[i].SetEnabled(false);
		}
	}

	#endregion
}
