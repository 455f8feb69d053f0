/*
 * Wraps Android Flurry analytics calls in a scene singleton: Awake publishes the instance and
 * starts one session, and the public methods map game actions (building, driving, trophy building,
 * button taps) onto event names. Each Start/Stop pair logs a timed event and later ends it under
 * the same computed name, so callers must pass the same isJuniors value to both. Juniors events
 * get a prefixed name and also log a separate event named only by the prefix. The session ends
 * when the application quits.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlurryController : MonoBehaviour
{
	private const string juniorsTag = "juniors_";

	private static FlurryController instance;
	public static FlurryController Instance
	{
		get { return instance; }
	}

	// Use this for initialization
	void Awake ()
	{
		instance = this;
		Init();
	}

	void OnDestroy()
	{
		// Only clears the static when this object is still the current instance, so an older
		// controller being destroyed does not null out a newer one that replaced it in Awake.
		if (this.Equals(instance))
		{
			instance = null;
		}
	}

	void OnApplicationQuit()
	{
		FlurryAndroid.onEndSession();
	}

	private void Init()
	{
		// The flag lives outside this component, so re-creating the controller after a scene
		// reload does not start a second session.
		if (!Utilities.hasStarted)
		{
			FlurryAndroid.onStartSession("YOUR_FLURRY_API_KEY", false, false);
			Utilities.hasStarted = true;
		}
	}

	public void StartBuildingScene(bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.BUILD_VEHICLE_SCENE, isJuniors, true, new Dictionary<string, string>());
	}

	public void StopBuildingScene(Dictionary<string, string> parameters, bool isJuniors)
	{
		EndTimedEvent(LEGOFlurryEventNames.BUILD_VEHICLE_SCENE, isJuniors, parameters);
	}

	public void StartDrivingScene(bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.DRIVING_SCENE, isJuniors, true, new Dictionary<string, string>());
	}

	public void StopDrivingScene(Dictionary<string, string> parameters, bool isJuniors)
	{
		EndTimedEvent(LEGOFlurryEventNames.DRIVING_SCENE, isJuniors, parameters);
	}

	public void StartTrophyBuilding(Dictionary<string, string> parameters, bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.BUILD_TROPHY_SCENE, isJuniors, true, parameters);
	}

	public void StopTrophyBuilding(bool isJuniors)
	{
		EndTimedEvent(LEGOFlurryEventNames.BUILD_TROPHY_SCENE, isJuniors);
	}

	public void AddVehicleElement(Dictionary<string, string> parameters, bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.CHOOSE_VEHICLE_PART, isJuniors, false, parameters);
	}

	public void TapPlayBtn(bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.TAP_PLAY_BTN, isJuniors, false);
	}

	public void TapTrophyBtn(bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.TAP_TROPHY_BTN, isJuniors, false);
	}

	public void TapRemoveBtn(bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.TAP_REMOVE_BRICK_BUTTON, isJuniors, false);
	}

	public void TapSettings(bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.TAP_SETTINGS_BTN, isJuniors, false);
	}

	public void TapReset(bool isJuniors)
	{
		LogEvent(LEGOFlurryEventNames.RESET_GAME, isJuniors, false);
	}

	/// <summary>
	/// Always logged as a non-juniors, non-timed event.
	/// </summary>
	public void TapLegacyGame()
	{
		LogEvent(LEGOFlurryEventNames.LEGACY_GAME, false, false);
	}

	/// <summary>
	/// When isJuniors is true, two events are logged: one named just "juniors_" and one with the
	/// prefixed name, so an event "X" is logged as "juniors_X".
	/// </summary>
	private void LogEvent(string name, bool isJuniors, bool isTimed)
	{
		string fName = name;
		if (isJuniors)
		{
			fName = juniorsTag + fName;
		}

		if (isJuniors)
		{
			FlurryAndroid.logEvent(juniorsTag, isTimed);
		}

		FlurryAndroid.logEvent(fName, isTimed);
	}

	private void LogEvent(string name, bool isJuniors, bool isTimed, Dictionary<string, string> parameters)
	{
		string fName = name;
		if (isJuniors)
		{
			fName = juniorsTag + fName;
		}

		if (isJuniors)
		{
			FlurryAndroid.logEvent(juniorsTag, isTimed);
		}

		FlurryAndroid.logEvent(fName, isTimed);
	}

	/// <summary>
	/// Builds the names the same way LogEvent does and ends both the bare prefix event and the
	/// prefixed one, which closes what the matching timed LogEvent opened.
	/// </summary>
	private void EndTimedEvent(string name, bool isJuniors)
	{
		string fName = name;
		if (isJuniors)
		{
			fName = juniorsTag + fName;
		}

		if (isJuniors)
		{
			FlurryAndroid.endTimedEvent(juniorsTag);
		}

		FlurryAndroid.endTimedEvent(fName);
	}

	private void EndTimedEvent(string name, bool isJuniors, Dictionary<string, string> parameters)
	{
		string fName = name;
		if (isJuniors)
		{
			fName = juniorsTag + fName;
		}

		if (isJuniors)
		{
			FlurryAndroid.endTimedEvent(juniorsTag);
		}

		FlurryAndroid.endTimedEvent(fName);
	}
}
