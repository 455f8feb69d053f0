/*
 * Runs a course event when a vehicle part enters its box trigger, and a follow-up when one of its
 * activators is clicked. The trigger type sets the event: ending the game, playing an animation,
 * stopping the car until an activator restarts it, or sending a message. An accepted click plays
 * the animation, sound, cheer and coins and stops the material highlights. Clicks are taken once
 * unless DoEnableActivator rearms them, and a StopCar trigger can click on the player's behalf
 * after a delay.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(BoxCollider))]
public class TrackTriggerController : MonoBehaviour
{
	[Header("Type and animation")]
	[SerializeField] private TrackTriggerType type;

	[Header("Animation")]
	[SerializeField] private AnimationController triggerAnimation;
	[SerializeField] private string triggerAnimationName = string.Empty;
	[SerializeField] private bool enableActivatorAfterTimeEnabled;
	[SerializeField] private bool isContainingRigidbodyEnabled;
	/// <summary>
	/// Net count of colliders inside, from enter and exit events; while
	/// isContainingRigidbodyEnabled is set, clicks need it above zero.
	/// </summary>
	private int containedColliderCount;

	[Header("Activator")]
	[SerializeField] private TrackActivatorController[] activators = new TrackActivatorController[0];
	[SerializeField] private float activatorTimeEnable = 5.0f;
	[Header("Activator (Auto-enable after motor stop)")]
	[SerializeField] private bool enableAutoActivator;
	[SerializeField] private float enableActivatorAtTime = 10.0f;

	[Header("Activator Effects")]
	[SerializeField] private SoundEffectID activatorSoundEffect = SoundEffectID.None;
	[SerializeField] private bool useMinifigCheer = false;

	[Header("Highlight (Finger)")]
	[SerializeField] private bool isActivatorHighlightEnabled = true;
	[SerializeField] private TrackActivatorController activatorHighlightObj;
	[SerializeField] private Vector3 activatorHighlightOffset = Vector3.zero;
	[SerializeField] private float activatorHighlightDelay = 1.0f;

	[SerializeField] private bool highlightEnabledOnTriggerEnter = false;
	[Header("Highlight (Material)")]
	[SerializeField] private TrophyHighlight[] highlights = new TrophyHighlight[0];

	[Header("Method")]
	[SerializeField] private GameObject methodObject;
	[SerializeField] private string methodName = string.Empty;

	[Header("Coins (Activator)")]
	[SerializeField] private bool giveCoins = false;
	[SerializeField] private int coinCount = 1;
	[SerializeField] private bool onlyGiveCoinsOnce = true;

	/// <summary>
	/// isTriggerHit lets the entry event fire at most once; isActivatorHit blocks further clicks
	/// until DoEnableActivator clears it.
	/// </summary>
	private bool isTriggerHit;
	private bool isActivatorHit;
	private bool hasGivenCoins;

	private int vehiclePartLayer;

	#region MonoBehaviour

	private void Start()
	{
		// Layer that tells vehicle parts apart from other colliders.
		vehiclePartLayer = LayerMask.NameToLayer("Vehicle Part");

		// Register events
		for(int i = 0; i < activators.Length; i++)
		{
			activators[i].onClicked += OnActivatorClicked;
		}

		// Highlights play from the start unless they are meant to wait for the vehicle to enter.
		if(!highlightEnabledOnTriggerEnter)
		{
			for(int i = 0; i < highlights.Length; i++)
			{
				highlights[i].Play();
			}
		}
	}

	private void OnDestroy()
	{
		// Remove events
		for(int i = 0; i < activators.Length; i++)
		{
			// An activator may already be destroyed when this object is torn down.
			if(activators[i] != null)
			{
				activators[i].onClicked -= OnActivatorClicked;
			}
		}
	}

	/// <summary>
	/// Counts any collider, so a non-vehicle collider also counts as containing a body.
	/// </summary>
	private void OnTriggerEnter(Collider collider)
	{
		containedColliderCount++;

		if(highlightEnabledOnTriggerEnter)
		{
			if(collider.gameObject.layer == vehiclePartLayer)
			{
				for(int i = 0; i < highlights.Length; i++)
				{
					highlights[i].Play();
				}
			}
		}

		// With isContainingRigidbodyEnabled the entry event never fires; only the activator path
		// acts, and only while something is inside.
		if(isTriggerHit
			|| isActivatorHit
			|| collider.gameObject.layer != vehiclePartLayer
			|| isContainingRigidbodyEnabled)
		{
			return;
		}

		isTriggerHit = true;

		HandleTrigger();
	}

	private void OnTriggerExit(Collider collider)
	{
		containedColliderCount--;
	}

	#endregion

	#region Visible Methods

	/// <summary>
	/// Public, so other code can fire the event directly, without the once-only and layer checks in
	/// OnTriggerEnter.
	/// </summary>
	public void HandleTrigger()
	{
		switch(type)
		{
			case TrackTriggerType.Goal:

				GameSceneController.Instance.EndGame();
				break;
			
			case TrackTriggerType.StartAnimation:

				PlayAnimation();
				break;

			case TrackTriggerType.StopCar:

				VehicleHandlingController.Instance.StopVehicle(false);

				if(isActivatorHighlightEnabled)
				{
					// Points the tutorial finger at the activator that will restart the car.
					UITutorialController.Instance.Highlight(activatorHighlightObj.transform, activatorHighlightOffset, Camera.main, activatorHighlightDelay);

					for(int i = 0; i < highlights.Length; i++)
					{
						highlights[i].Play();
					}
				}

				if(enableAutoActivator)
				{
					// Started by name so that OnActivatorClicked can stop it with StopCoroutine
					// and the same name.
					StartCoroutine("DoAutoEnableAfterTime");
				}

				break;
			
			case TrackTriggerType.Method:

				if(methodObject != null)
				{
					methodObject.SendMessage(methodName);
				}
				break;

			default:

				break;
		}
	}

	#endregion

	#region Hidden Methods

	private void OnActivatorClicked(TrackActivatorController activator)
	{
		if(isActivatorHit)
		{
			return;
		}

		// Every click, even one rejected just below, cancels the pending auto-click.
		enableAutoActivator = false;
		StopCoroutine("DoAutoEnableAfterTime");

		if(isContainingRigidbodyEnabled && containedColliderCount == 0)
		{
			return;
		}

		isActivatorHit = true;

		switch(type)
		{
			case TrackTriggerType.StartAnimation:

				PlayAnimation();
				break;

			case TrackTriggerType.StopCar:

				PlayAnimation();
				VehicleHandlingController.Instance.StartVehicle();
				UITutorialController.Instance.RemoveHighlight();
				break;

			default:

				break;
		}

		if(activatorSoundEffect != SoundEffectID.None)
		{
			SoundEffectManager.Instance.PlaySoundEffect(activatorSoundEffect);
		}

		if(useMinifigCheer)
		{
			MiniFigureAnimationController.Instance.PlaySmileAndWave(true);
		}

		// Restarting the timer makes the rearm delay count from the latest accepted click.
		if(enableActivatorAfterTimeEnabled)
		{
			StopCoroutine("DoEnableActivator");
			StartCoroutine("DoEnableActivator");
		}

		if(giveCoins)
		{
			// With onlyGiveCoinsOnce false, coins come with every accepted click.
			if(!hasGivenCoins || !onlyGiveCoinsOnce)
			{
				hasGivenCoins = true;
				// The auto path has no activator when none are set; the coins then come from the
				// trigger itself.
				CoinSpawner.Instance.GiveCoin((activator != null ? activator.transform : transform).position, coinCount, 0.25f);
			}
		}

		for(int i = 0; i < highlights.Length; i++)
		{
			highlights[i].Stop();
		}
	}

	private void PlayAnimation()
	{
		if(triggerAnimation != null)
		{
			if(triggerAnimationName.Equals(string.Empty))
			{
				triggerAnimation.Play();
			}
			else
			{
				triggerAnimation.Play(triggerAnimationName);
			}
		}
	}

	private IEnumerator DoEnableActivator()
	{
		yield return new WaitForSeconds(activatorTimeEnable);
		isActivatorHit = false;
	}

	private IEnumerator DoAutoEnableAfterTime()
	{
		yield return new WaitForSeconds(enableActivatorAtTime);

		// Clicks through the same path as the player, with the first activator or with null when
		// there is none.
		OnActivatorClicked(activators.Length != 0 ? activators[0] : null);
	}

	#endregion
}
