/*
 * A coin that, on any trigger entry or a direct Retrieve call, plays the pickup sound, adds a
 * point, spins and tweens upward, then after 0.3 seconds spawns a pooled particle and hides
 * itself.
 */
using UnityEngine;

public class CoinController : MonoBehaviour {
	#region Private members
	[SerializeField]
	private CoinParticleController coinParticlePrefab;
	[SerializeField]
	private Renderer coinRenderer;
	
	private bool isHit;
	private int vehiclePartLayer;
	#endregion

	#region Monobehaviour messages
	void Awake() {
		// Setup animation
		animation["coin_spin"].time = Random.Range(0, animation["coin_spin"].length);
	}
	
	void OnTriggerEnter(Collider collider) {
		Retrieve();
	}
	#endregion

	#region Public methods and properties
	public void Retrieve() {
		// isHit makes a coin count once even if several colliders enter or Retrieve runs again.
		if (isHit) {
			return;
		}
		
		// Trigger effect and sound for getting a coin
		SoundEffectManager.Instance.PlaySoundEffect(SoundEffectID.CoinPickup);
		LevelStatsController.Instance.AddPoint();

		animation.Play("coin_quick_spin");
		isHit = true;
		Go.to(transform, .3f, new GoTweenConfig().position(Vector3.up * 5f, true).setEaseType(GoEaseType.BackOut));
		// The delay matches the 0.3 second tween, so the particle appears where the coin ends up.
		Invoke("Kill", .3f);
	}
	#endregion

	#region Private methods
	private void Kill() {
		// Spawn a particle effect
		CoinParticleController coinParticle = PoolManager.Instance.GetPoolable<CoinParticleController>();
		coinParticle.transform.position = transform.position;
		coinParticle.Init();
		
		// Only the renderer is hidden; the object stays alive.
		coinRenderer.enabled = false;
	}
	#endregion
}
