/*
 * Marks the spot where the mini figure appears in the garage. Instance is set in Awake, and if it
 * is still null when read, the first active object of this type in the scene is used instead.
 */
using UnityEngine;

public class MiniFigureGaragePosition : MonoBehaviour
{
	private static MiniFigureGaragePosition instance = null;

    private void Awake()
    {
        instance = this;
    }

	private void OnDestroy()
	{
	   if (Equals(instance))
	   {
	      instance = null;
	   }
	}

    public static MiniFigureGaragePosition Instance
    {
    	get
    	{
        	if (instance == null)
        	{
		    	instance = FindObjectOfType<MiniFigureGaragePosition>();
        	}
        	return instance;
    	}
    }
}
