/*
 * Slides a UI object between an on position and an off position offset from it, using iTween in
 * local space. Init captures the current local position as on, adds offset to get off, and by
 * default jumps to off so the object starts hidden. MoveIn and MoveOut then tween or snap to
 * either end. The static helpers move any GameObject that carries this component and log a message
 * when it is absent. Init must run, in Awake or by hand, before any move.
 */
using UnityEngine;

public class UITweenMoveController : MonoBehaviour
{
	public Vector3 offset;

	/// <summary>
	/// If this is false, a caller must call Init after placing the object where it should appear.
	/// </summary>
	public bool initOnAwake = true;
	public bool startOffPosition = true;
	public float animationTime = 0.4f;
	public iTween.EaseType easeOn = iTween.EaseType.easeOutExpo;
	public iTween.EaseType easeOff = iTween.EaseType.easeInExpo;

	private bool isInited = false;
	private Vector3 offPosition;
	private Vector3 onPosition;

	public Vector3 DefaultPosition
	{
		get
		{
			return onPosition;
		}
	}

	public static void StaticMoveIn(GameObject tweenTarget)
	{
		StaticMoveIn(tweenTarget, true);
	}

	public static void StaticMoveIn(GameObject tweenTarget, bool animated)
	{
		UITweenMoveController controller = tweenTarget.GetComponent<UITweenMoveController>();
		
		if (controller != null) {
			controller.MoveIn(animated);
		}
		else {
			Debug.Log("Cannot tween. No tween controller on: " + tweenTarget.name);
		}
	}

	public static void StaticMoveOut(GameObject tweenTarget)
	{
		StaticMoveOut(tweenTarget, true);
	}

	public static void StaticMoveOut(GameObject tweenTarget, bool animated)
	{
		UITweenMoveController controller = tweenTarget.GetComponent<UITweenMoveController>();
		
		if (controller != null) {
			controller.MoveOut(animated);
		}
		else {
			Debug.Log("Cannot tween. No tween controller on: " + tweenTarget.name);
		}
	}

	void Awake()
	{
		if ( initOnAwake ) {
			Init();
		}
	}
	
	public void Init()
	{
		// A second Init would recapture positions from wherever the object sits now, possibly
		// already offset, so it is refused.
		if ( isInited ) {
			Debug.LogError("Cannot init tween move controller twice");
			return;
		}
		
		isInited = true;
		onPosition = transform.localPosition;
		// For example, on (0, 100, 0) with offset (0, -400, 0) gives off (0, -300, 0).
		offPosition = transform.localPosition + offset;
		
		if ( startOffPosition ) {
			transform.localPosition = offPosition;
		}
	}
	
	public void MoveIn()
	{
		MoveIn(true);
	}
	
	public void MoveOut()
	{
		MoveOut(true);
	}
	
	public void MoveIn(bool animated)
	{
		MoveIn(animated, 0.0f);
	}
	
	public void MoveOut(bool animated)
	{
		MoveOut(animated, 0.0f);
	}
	
	public void MoveIn(float delay)
	{
		MoveIn(true, delay);
	}
	
	public void MoveOut(float delay)
	{
		MoveOut(true, delay);
	}
	
	public void MoveIn(bool animated, float delay)
	{
		if ( !isInited ) {
			Debug.LogError("Cannot move in because not inited!");
			return;
		}
		
		if ( animated ) {
			AnimateTo(onPosition, delay, easeOn);
		}
		else {
			transform.localPosition = onPosition;
		}
	}
	
	public void MoveOut(bool animated, float delay)
	{
		if ( !isInited ) {
			Debug.LogError("Cannot move in because not inited!", this);
			return;
		}
		
		if ( animated ) {
			AnimateTo(offPosition, delay, easeOff);
		}
		else {
			transform.localPosition = offPosition;
		}
	}

	private void AnimateTo(Vector3 position, float delay, iTween.EaseType easeType)
	{
		// islocal moves the object in parent space, matching positions captured from
		// localPosition. ignoretimescale keeps the tween running whatever Time.timeScale is.
		iTween.MoveTo(gameObject, iTween.Hash(
			"position", position,
			"time", animationTime,
			"easetype", easeType,
			"islocal", true,
			"ignoretimescale", true,
			"delay", delay));
	}
}
