using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Examples of log events:
/// Ad.ShowTime()
/// Level.Complete()
/// 
/// Registering an event only succeeds when the key doesnt exist yet. If you try to register the same key again,
/// a warning is logged and the existing event is kept.
/// </summary>
public class AdMob
{
    private struct sEvent
    {
        public string label;
        public string value;
        public bool isRepeatable;

        public sEvent(string l, string v, bool repeat)
        {
            label = l;
            value = v;
            isRepeatable = repeat;
        }
    }

    private static Dictionary<string, sEvent> m_Events;
    
	/// <summary>
	/// Empty or null until Initialize runs; both log methods refuse to send while it is empty, so
	/// events logged before Initialize are dropped with an error.
	/// </summary>
	private static string m_AppId = null;
	
	/// <summary>
	/// Mandatory to call this function once at startup.
	/// </summary>
    public static void Initialize(string appId, string appDownloadLabelName, string value)
	{
		m_AppId = appId;
		// The download event is sent once per Initialize call, straight through
		// AdMobLogSpecificEvent, so it does not depend on any registered key.
		AdMobLogSpecificEvent(appId, appDownloadLabelName, value, false); //log app download event immediately
	}
    
	/// <summary>
	/// Mandatory to call this core function!!!
	/// Cant send event without registering with a key and a preference whether will allow duplicates
	/// </summary>
    /// <param name="key">Key.</param>
    /// <param name="label">Label name.</param>
    /// <param name="value">Value.</param>
    /// <param name="isRepeatable">If set to <c>true</c> is repeatable.</param>
    public static void RegisterEventForKey(string key, string label, string value, bool isRepeatable = false)
    {
        // A null value is still accepted here; only the key and label must be non-empty.
        if (string.IsNullOrEmpty(key) || string.IsNullOrEmpty(label))
        {
            Debug.LogError("Null or empty Key and labelName not supported!!!");
            return;
        }
        // Created lazily on first registration, so lookups must handle a null dictionary until
        // then.
        if (m_Events == null)
        {
            m_Events = new Dictionary<string, sEvent>();
        }
        // First registration wins; a second call with the same key keeps the old label, value and
        // repeat flag.
        if (m_Events.ContainsKey(key))
        {
            Debug.LogWarning("Key already Exists");
        }
        else
        {
            sEvent newEvent = new sEvent(label, value, isRepeatable);
            m_Events[key] = newEvent;
        }

    }
    public static void AdMobLogEventForKey(string key)
    {
        // An unknown key, or any key before the first registration, logs an error and sends
        // nothing.
        if (m_Events == null || !m_Events.ContainsKey(key))
        {
            Debug.LogError("Key is not registered");
            return;
        }
        sEvent evt = m_Events[key];
        // The repeat flag only chooses which log method runs; nothing here counts or blocks a
        // second send of a one-time event.
        if (evt.isRepeatable)
        {
            AdMobLogRepeatableEvent(evt.label, evt.value);
        }
        else
        {
            AdMobLogNonRepeatableEvent(evt.label, evt.value);
        }
    }
    
    /// <summary>
    /// Loging user events like Ad.ShowTime() etc .. where there are multiple events of same type.
    /// If need to log event just once during app lifetime like Level2Complete then log it as AdMobLogNonRepeatableEvent.
    /// </summary>
    public static void AdMobLogRepeatableEvent(string labelName, string value)
    {
        if (string.IsNullOrEmpty(m_AppId))
        {
            Debug.LogError("AdMob not Initialized!!!");
            return;
        }
        AdMobLogSpecificEvent(m_AppId, labelName, value, true);
    }

    /// <summary>
    /// Loging user event Level2Complete .. where there is only one single such event instance during app lifetime.
    /// If need to log event repeatedly during app lifetime like Ad.ShowTime() then log it as 
    /// AdMobLogRepeatableEvent
    /// </summary>
    public static void AdMobLogNonRepeatableEvent(string labelName, string value)
    {
        if (string.IsNullOrEmpty(m_AppId))
        {
            Debug.LogError("AdMob not Initialized!!!");
            return;
        }
        AdMobLogSpecificEvent(m_AppId, labelName, value, false);
    }

    public static void AdMobLogSpecificEvent(string appId, string labelName, string value, bool isRepeatable)
    {
    }
}
