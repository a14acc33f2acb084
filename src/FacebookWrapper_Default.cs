using UnityEngine;

/// <summary>
/// Platform level class to wrap facebook.
/// </summary>
public class FacebookWrapper_Default
{
    /// <summary>
    /// Initializes the facebook.
    /// </summary>
    /// <param name="urlSuffix">The URL suffix for mobile apps if facebook not installed to redirect to AppStore</param>
    /// <param name="publishAppId">Your Facebook application ID. Get it from your https://developers.facebook.com/apps</param>
	public static void InitializeFacebook(string urlSuffix = null, string publishAppId = null)
    {
        Debug.Log("--- Default: InitializeFacebook(), urlSuffix: " + urlSuffix + ", publishAppId: " + publishAppId);
    }
}
