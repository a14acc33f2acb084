// Stand-in for the Flurry analytics wrapper (FlurryTracking): sends nothing, records each call in Calls as "Method(arg, ...)".
using System.Collections.Generic;
using System.Linq;

public class FlurryTracking
{
	public static readonly List<string> Calls = new List<string>();

	private static FlurryTracking m_Instance;

	public static FlurryTracking Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new FlurryTracking();
			}
			return m_Instance;
		}
	}

	public void Initialize(string apiKey)
	{
		Calls.Add("Initialize(" + apiKey + ")");
	}

	/// <summary>
	/// Recorded as "LogEvent(name)" or "LogEvent(name, key=value, ...)".
	/// </summary>
	public void LogEvent(string eventName, Dictionary<string, string> parameters)
	{
		string arguments = parameters == null ? string.Empty : string.Concat(parameters.Select(p => ", " + p.Key + "=" + p.Value).ToArray());
		Calls.Add("LogEvent(" + eventName + arguments + ")");
	}
}
