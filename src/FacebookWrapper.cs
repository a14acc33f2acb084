using System;
using UnityEngine;

/// <summary>
/// Module level class to wrap facebook.
/// </summary>
public class FacebookWrapper
{
    // Flags if this class has be initialized.
    public static bool IsInitialized { get; private set; }


    /// <summary>
    /// Initializes the facebook.
    /// </summary>
    /// <param name="urlSuffix">The URL suffix for mobile apps if facebook not installed to redirect to AppStore</param>
    /// <param name="publishAppId">Your Facebook application ID. Get it from your https://developers.facebook.com/apps</param>
    public static void InitializeFacebook(string urlSuffix = null, string publishAppId = null)
    {
        // Delegates to the default platform implementation and marks the wrapper initialized
        // regardless of what that call does.
        FacebookWrapper_Default.InitializeFacebook(urlSuffix, publishAppId);
        IsInitialized = true;
    }
}
