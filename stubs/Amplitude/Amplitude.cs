// Stand-in for the Amplitude analytics SDK: not the real package. Every logged event goes to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Amplitude
{
	static Amplitude instance;
	public bool logging;

	public static Amplitude Instance => instance ?? (instance = new Amplitude());

	public void init(string apiKey)
	{
	}

	public void logEvent(string eventName)
	{
		logEvent(eventName, null);
	}

	public void logEvent(string eventName, IDictionary<string, object> properties)
	{
		Debug.Log("Amplitude: " + eventName + (properties == null ? "" : " " + string.Join(", ", properties.Select(p => p.Key + "=" + p.Value))));
	}
}
