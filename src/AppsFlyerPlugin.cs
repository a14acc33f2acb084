using UnityEngine;

/// <summary>
/// Wrapper over default AppsFlyer
/// </summary>
public class AppsFlyerPlugin
{
    protected AppsFlyerPlugin()
    {

    }

    /// <summary>
    /// Created on first access to Instance; IsInstanceNull lets callers check for it without
    /// creating it.
    /// </summary>
    static AppsFlyerPlugin m_Instance = null;

    public static bool IsInstanceNull
    {
        get { return m_Instance == null; }
    }
    /// <summary>
    /// Singleton of AppsFlyerPlugin object
    /// </summary>
    public static AppsFlyerPlugin Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new AppsFlyerPlugin();
            }
            return m_Instance;
        }
    }

    bool m_IsInitialized = false;

    public bool IsInitialized
    {
        get { return m_IsInitialized; }
    }

    public void Initialize(string appId, string devKey)
    {
        AppsFlyerDefault.Initialize(appId, devKey);
        // Set only after the AppsFlyerDefault call returns, so an exception there leaves the flag
        // false.
        m_IsInitialized = true;
    }

    /// <summary>
    /// Register registration event.
    /// </summary>
    public void RegistrationEvent()
    {
        AppsFlyerDefault.RegistrationEvent();
    }

    /// <summary>
    /// Register purchase event
    /// </summary>
    /// <param name="value">Value purchased</param>
    /// <param name="currency">Currency for that value</param>
    public void PurchaseEvent(string value, string currency)
    {
        // Sends an empty purchase name when the caller gives none.
        AppsFlyerDefault.PurchaseEvent(string.Empty, value, currency);
    }

    /// <summary>
    /// Register purchase event
    /// </summary>
    /// <param name="purchaseName">Name for the purchase</param>
    /// <param name="value">Value purchased</param>
    /// <param name="currency">Currency for that value</param>
    public void PurchaseEvent(string purchaseName, string value, string currency)
    {
        AppsFlyerDefault.PurchaseEvent(purchaseName, value, currency);
    }

    ~AppsFlyerPlugin()
    {
        // Clears the static slot so the next access to Instance creates a fresh object.
        m_Instance = null;
    }
}
