/*
 * Opens a URL in a native Android web view by calling the static ShowWebView method of a Java
 * controller class through Unity's Android bridge.
 */
using UnityEngine;

public class NativeWebViewManager : MonoBehaviour {
	public NativeWebViewManager ()
	{
	}


	public static void
	NativeWebViewShowView (string url)
	{
		AndroidWebViewManagerShowView(url);
	}
	
	public static void
	CloseCurrentWebView ()
	{

	}
	
	private static void
	AndroidWebViewManagerShowView(string url)
	{
		// The Java class handle is disposed after each call.
		using (AndroidJavaClass nativeWebViewJavaClass = new AndroidJavaClass("com.NativeUtilities.NativeWebView.NativeWebViewController"))
		{
			nativeWebViewJavaClass.CallStatic("ShowWebView", url);
		}
	}

}
