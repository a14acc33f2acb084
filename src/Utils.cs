/*
 * Wraps static Android Java helper methods, called through Unity's AndroidJavaClass bridge, to
 * read app details, show a spinner or popup, query device state, open store pages and copy
 * packaged files to disk. Most methods share one lazily created class handle, while the popup
 * creates and disposes its own handle per call. Arguments are checked in C# first: bad popup
 * arguments log an error and skip the call, and empty URLs or schemes skip it.
 */
using UnityEngine;

public sealed class Utils
{
	/// <summary>
	/// Joins the non-empty extra button titles into one string and is also passed to ShowPopup.
	/// </summary>
	private const string NATIVE_POPUP_BUTTON_NAME_SEPARATOR = "__-__";

	public Utils()
	{
		
	}

	private static AndroidJavaClass m_UtilsJavaClass = null;
	private static AndroidJavaClass UtilsJavaClass
	{
		get
		{
			// The handle is created on first use and then reused; it is never disposed.
			if (m_UtilsJavaClass == null)
				m_UtilsJavaClass = new AndroidJavaClass("com.NativeUtilities.Utils.Utils");
			
			return m_UtilsJavaClass;
		}
	}

	public static string
	GetNativeApplicationName()
	{
		return UtilsJavaClass.CallStatic<string>("GetApplicationName");
	}
	
	public static string
	GetNativeApplicationVersion()
	{
		return UtilsJavaClass.CallStatic<string>("GetApplicationVersion");
	}
	
	public static void
	ShowSpinner(bool show, bool useOverlay = false)
	{

			UtilsJavaClass.CallStatic("ShowSpinner", show, useOverlay);

	}
	
	public static void
	ShowNativePopup(string title, string message, string cancelButtonTitle, string[] otherButtonTitles = null, GameObject nativePopupDelegate = null)
	{
		bool arePopupArgumentsInvalid = false;
		
		string concatenatedOtherButtonTitles = string.Empty;
		
		// The cancel title is checked first, so a popup that also lacks both title and message
		// logs only the cancel error.
		if (string.IsNullOrEmpty(cancelButtonTitle))
		{
			Debug.LogError("Utils: A Native Popup must have a cancel button.");
			arePopupArgumentsInvalid = true;
		}
		else if (string.IsNullOrEmpty(title) && string.IsNullOrEmpty(message))
		{
			Debug.LogError("Utils: A Native Popup must have a title or a message.");
			arePopupArgumentsInvalid = true;
		}
		else
		{
			// Null title or message become empty strings so the Java call gets non-null values;
			// one of the two may still be empty.
			if (title == null)
				title = string.Empty;
			
			if (message == null)
				message = string.Empty;
			
			// encode other button titles separator
			if (otherButtonTitles != null)
			{
				// Null and empty titles are dropped without adding separators, e.g. {"OK", "",
				// null, "Later"} gives "OK__-__Later".
				for (int i = 0 ; i < otherButtonTitles.Length ; i++)
				{
					if (!string.IsNullOrEmpty(otherButtonTitles[i]))
					{
						if (concatenatedOtherButtonTitles.Length > 0)
							concatenatedOtherButtonTitles += NATIVE_POPUP_BUTTON_NAME_SEPARATOR;
						
						concatenatedOtherButtonTitles += otherButtonTitles[i];
					}
				}
			}
		}
		
		if (!arePopupArgumentsInvalid)
		{
			string nativePopupDelegateName = string.Empty;
			
			// A name is sent only when the GameObject has an INativePopupListener component;
			// otherwise an empty name is passed.
			if (nativePopupDelegate != null)
			{
				INativePopupListener listener = nativePopupDelegate.GetComponent(typeof(INativePopupListener)) as INativePopupListener;
				
				if (listener != null)
					nativePopupDelegateName = nativePopupDelegate.name;
			}

				using (AndroidJavaClass nativePopupJavaClass = new AndroidJavaClass("com.NativeUtilities.NativePopup.NativePopup"))
				{
					nativePopupJavaClass.CallStatic("ShowPopup", title, message, cancelButtonTitle, concatenatedOtherButtonTitles, NATIVE_POPUP_BUTTON_NAME_SEPARATOR, nativePopupDelegateName);
				}

		}
	}
	
	public static void
	OpenUrl(string url)
	{
			if (!string.IsNullOrEmpty(url))
				Application.OpenURL(url);
	}
	
	public static bool
	IsAppInstalled(string urlScheme)
	{
		bool appInstalled = false;
		
		// A null or empty scheme returns false without calling Java.
		if (!string.IsNullOrEmpty(urlScheme))
		{
			appInstalled = UtilsJavaClass.CallStatic<bool>("IsAppInstalled", urlScheme);
		}
		
		return appInstalled;
	}
	
	public static void
	RegisterSafariRestrictedHandlerObject(string objectName)
	{

	}
	
	public static bool
	IsDeviceVolumeOff()
	{
		// The volume is an int widened to float, so comparing it exactly with zero works.
		return (GetDeviceVolume() == 0);
	}
	
	public static bool
	DeviceHasMicrophone()
	{
		return UtilsJavaClass.CallStatic<bool>("DeviceHasMicrophone");
	}
	
	public static float 
	GetDeviceVolume()
	{
		return UtilsJavaClass.CallStatic<int>("GetDeviceVolume");
	}
	
	public static void
	OpenStore(string appId, string url)
	{
		// Both arguments must be non-empty, or nothing happens.
		if ((!string.IsNullOrEmpty(appId)) && (!string.IsNullOrEmpty(url)))
		{
				UtilsJavaClass.CallStatic("OpenStore", appId, url);
		}
	}
	
	public static string
	MoveFileFromApkToDisk(string fileName, string filePath, string destinationAbsolutePath)
	{
		return UtilsJavaClass.CallStatic<string>("MoveFileFromApkToDisk", fileName, filePath, destinationAbsolutePath);
	}
	
	public static string
	MoveFileFromObbToDisk(string fileName, string filePath, string destinationAbsolutePath)
	{
		return UtilsJavaClass.CallStatic<string>("MoveFileFromObbToDisk", fileName, filePath, destinationAbsolutePath);
	}
}
