// Stand-in for the Flurry analytics plug-in for Android (FlurryAndroid): nothing is sent anywhere;
// each call writes the session or event to the log.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public static void onStartSession(string apiKey) { Debug.Log("[Flurry] onStartSession " + apiKey); }

	public static void onEndSession() { Debug.Log("[Flurry] onEndSession"); }

	public static void logEvent(string eventName, bool isTimed) { Debug.Log("[Flurry] logEvent " + eventName + " timed=" + isTimed); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters)
	{
		List<string> pairs = new List<string>();
		if (parameters != null)
			foreach (KeyValuePair<string, string> kv in parameters)
				pairs.Add(kv.Key + "=" + kv.Value);
		Debug.Log("[Flurry] logEvent " + eventName + " {" + string.Join(", ", pairs.ToArray()) + "}");
	}

	public static void endTimedEvent(string eventName) { Debug.Log("[Flurry] endTimedEvent " + eventName); }
}
