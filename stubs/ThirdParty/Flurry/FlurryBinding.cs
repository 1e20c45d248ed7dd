// Stand-in for the Prime31 Flurry plugin (iOS FlurryBinding): an analytics service, not rebuilt; events go to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class FlurryBinding
{
	public static void logEventWithParameters(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Debug.Log("Flurry event " + eventName + Format(parameters) + (isTimed ? " (timed)" : ""));
	}

	public static void endTimedEvent(string eventName, Dictionary<string, string> parameters)
	{
		Debug.Log("Flurry end " + eventName + Format(parameters));
	}

	static string Format(Dictionary<string, string> parameters)
	{
		return parameters == null ? "" : " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
	}
}
