using System.Collections.Generic;

/// <summary>
/// The one door for analytics events; they go to Flurry.
/// </summary>
public static class LandanoTelemetryWrapper
{
	public static void LogEvent(string eventName, Dictionary<string, string> parameters = null)
	{
		FlurryTracking.Instance.LogEvent(eventName, parameters);
	}
}
