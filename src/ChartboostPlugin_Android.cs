/*
 * Wraps a Java-side singleton obtained through Unity's JNI bridge and forwards each static call to
 * it by method name. Init must run first to fetch and start the instance. Until then, and after
 * Cleanup, every other call does nothing and the bool queries return false.
 */
using UnityEngine;

public static class ChartboostPlugin_Android {
	/// <summary>
	/// Shared Java instance; null means Init has not succeeded yet or Cleanup has run.
	/// </summary>
	static AndroidJavaObject m_Plugin = null;

    public static void Init() {
		// The instance is fetched only once, so repeated Init calls reuse it but still resend init
		// and onStart.
		if(m_Plugin == null) {
			// The using block disposes only the class handle; the returned instance stays in the
			// field.
			using(AndroidJavaClass jc = new AndroidJavaClass("com.Chartboost.ChartboostPlugin"))
			{
				m_Plugin = jc.CallStatic<AndroidJavaObject>("instance");
			}
		}
		
		if(m_Plugin != null) {
			bool hasPermissions = false;
			bool shouldRequestLocation = false;
			hasPermissions = true; //if android manifest has ACCESS_NETWORK_STATE and INTERNET permissions
			// hasPermissions is always sent as true and shouldRequestLocation as false.
			m_Plugin.Call("init", hasPermissions, shouldRequestLocation);
			m_Plugin.Call("onStart");
		}
    }
	
    public static void AdditionalInit() {
    }
	
    public static void Cleanup() {
		if(m_Plugin != null) {
			m_Plugin.Call("cleanup");
		}
		// The field is cleared either way, so a later Init fetches a new instance.
		m_Plugin = null;
    }

    public static void SetCallbackHandlerName(string handlerName) {
		if(m_Plugin != null) {
			m_Plugin.Call ("setCallbackHandlerName", handlerName);
		}
    }

    public static void EnableInterstitials() {
		if(m_Plugin != null) {
			m_Plugin.Call("enableInterstitials");
		}
    }

    public static void DisableInterstitials() {
		if(m_Plugin != null) {
			m_Plugin.Call("disableInterstitials");
		}
    }

    public static bool HasCachedInterstitial() {
        // Stays false when Init has not succeeded.
        bool result = false;
		if(m_Plugin != null) {
			result = m_Plugin.Call<bool>("hasCachedInterstitial");
		}
		return result;
    }

    public static bool HasCachedInterstitialAtLocation(string location) {
        bool result = false;
		if(m_Plugin != null) {
			result = m_Plugin.Call<bool>("hasCachedInterstitialAtLocation", location);
		}
		return result;
    }

    public static void CacheInterstitial() {
		if(m_Plugin != null) {
			m_Plugin.Call("cacheInterstitial");
		}
    }

	public static void CacheInterstitialAtLocation(string location) {
		if(m_Plugin != null) {
			m_Plugin.Call("cacheInterstitialAtLocation", location);
		}
	}
	
    public static void ShowInterstitial() {
		if(m_Plugin != null) {
			m_Plugin.Call("showInterstitial");
		}
    }
	
    public static void ShowInterstitialAtLocation(string location) {
		if(m_Plugin != null) {
			m_Plugin.Call("showInterstitialAtLocation", location);
		}
	}
	
    public static void CacheMoreApps() {
		if(m_Plugin != null) {
			m_Plugin.Call("cacheMoreApps");
		}
    }

    public static void ShowMoreApps() {
		if(m_Plugin != null) {
			m_Plugin.Call("showMoreApps");
		}
    }
}
