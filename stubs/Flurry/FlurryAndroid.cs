// Stand-in for the Flurry Android plugin (written for this project from its callers): FlurryAndroid records and prints each call.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static readonly List<string> calls = new List<string>();

	static void Record(string call)
	{
		calls.Add(call);
		Debug.Log("Flurry: " + call);
	}

	public static void onStartSession(string apiKey, bool liveTracking, bool sendErrors) { Record("onStartSession " + apiKey); }
	public static void onEndSession() { Record("onEndSession"); }
	public static void logEvent(string eventName, bool isTimed) { Record("logEvent " + eventName + (isTimed ? " timed" : "")); }
	public static void endTimedEvent(string eventName) { Record("endTimedEvent " + eventName); }
}
