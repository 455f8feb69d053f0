/*
 * Plays a one-second pooled particle burst: Init restores the rotation captured in Awake, emits 60
 * particles, then schedules the return to the pool.
 */
using UnityEngine;

public class AssembleEffectController : Poolable
{
	Quaternion defaultRotation;
	
	public void Init()
	{
		transform.localRotation = defaultRotation;
		particleSystem.Emit(60);

		Invoke("Kill", 1.0f);
	}

	void Awake()
	{
		// Captured once, so each reuse starts from the prefab's rotation even if something rotated
		// it while active.
		defaultRotation = transform.localRotation;
	}

	void Kill()
	{
		ReturnToPool();
	}

    public override void ResetPoolable()
    {
        particleSystem.Clear();
    }
}
