/*
 * Launches a sequence of firework bursts from one particle system, moving and recoloring it for
 * each rocket. Awake registers the singleton and records the system's local position. CoFireworks
 * is a coroutine, so callers must run it through StartCoroutine, and it offsets each burst from
 * that recorded point.
 */
using UnityEngine;
using System.Collections;

public class FireworksController : MonoBehaviour  
{
	#region SINGLETON
	
	static FireworksController instance;
	
	#endregion // SINGLETON
	
	#region FIELDS
	
	[SerializeField]
	ParticleSystem fireworkParticleSystem;
	[SerializeField]
	int numRockets;
	[SerializeField]
	Vector2 delayRange;
	[SerializeField]
	float maxOffset;
	[SerializeField]
	Color[] colors;
	
	/// <summary>
	/// Each offset is added to this recorded point, not to the current position, so offsets never
	/// accumulate between rockets.
	/// </summary>
	Vector3 fireworksStartPoint;
	
	#endregion // FIELDS
	
	#region PROPERTIES

	/// <summary>
	/// Accessor for Singleton Instance
	/// </summary>
	public static FireworksController Instance 
    { 
		get { return instance; } 
	}

	#endregion // PROPERTIES
	
	#region UNITY_METHODS
	
	// Use this for initialization
	void Awake () 
	{
		instance = this;

		fireworksStartPoint = fireworkParticleSystem.transform.localPosition;
	}

	void OnDestroy()
	{
		if (this.Equals(instance))
		{
			instance = null;
		}
	}

	#endregion // UNITY_METHODS
	
	#region FUNCTIONALITY

	public IEnumerator CoFireworks ()
	{
		// A numRockets of zero or less emits nothing, and the coroutine ends at once.
		for (int i = 0; i < numRockets; i++)
		{
			 // insideUnitSphere scaled by maxOffset lands anywhere within that radius; for
			 // example, maxOffset 2 gives a point up to 2 units from the start in any direction.
			 fireworkParticleSystem.transform.localPosition = fireworksStartPoint + UnityEngine.Random.insideUnitSphere * maxOffset;
			
			 // The int overload of Random.Range excludes its maximum, so the index stays inside
			 // colors. The color is set before Emit, so this burst uses it.
			 fireworkParticleSystem.startColor = colors[UnityEngine.Random.Range(0, colors.Length)];
			 
			 fireworkParticleSystem.Emit(150);
			 
			 // delayRange.x is the shortest wait and delayRange.y the longest before the next
			 // rocket.
			 yield return new WaitForSeconds(UnityEngine.Random.Range(delayRange.x, delayRange.y));
		}
	}
	
	#endregion // FUNCTIONALITY
}
