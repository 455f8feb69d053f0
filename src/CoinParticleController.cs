/*
 * Pooled coin burst: Init emits 15 particles and Kill, invoked by name one second later, returns
 * it to the pool.
 */
using UnityEngine;

public class CoinParticleController : Poolable 
{
	public void Init()
	{
		particleSystem.Emit(15);
		
		Invoke("Kill", 1.0f);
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
