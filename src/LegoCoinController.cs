using UnityEngine;

/// <summary>
/// This controls our lego coins on spinning and collecting.
/// </summary>
public class LegoCoinController : MonoBehaviour {
	
	/// <summary>
	/// The animated sprite.
	/// </summary>
	public tk2dAnimatedSprite animSprite;
	
	/// <summary>
	/// The is triggered flag.
	/// </summary>
	private bool isTriggered;
	
	
	/// <summary>
	/// Raises the trigger enter event.
	/// </summary>
	/// <param name="triggerCollider">Trigger collider.</param>
	private void OnTriggerEnter(Collider triggerCollider) {
		// Collects only once even with repeated trigger entries. The coin is hidden, not
		// destroyed.
		if(!isTriggered) {
			Utilities.GetAudioManager().PlayPlingSound();
			isTriggered = true;
			GameStatsController.Instance.CoinCollected();
			animSprite.renderer.enabled = false;
		}
	}
	
	
	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start () {
		// A random start delay of up to 0.8 s so coins do not all spin in sync.
		Invoke("SpinCoin", Random.Range(0, 0.8f));
	}
	
	
	private void SpinCoin() {
		animSprite.Play(animSprite.clipId);
	}
}
