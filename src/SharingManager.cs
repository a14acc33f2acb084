using UnityEngine;
using System;

/// <summary>
/// Sends e-mail through the device's mail composer (the Java side). The composer reports back by
/// calling MailComposerFinished on this object, which hands the result once to m_SharingResult.
/// Created with its own object, kept across scenes, on first use.
/// </summary>
public class SharingManager : MonoBehaviour
{
	public enum eSharingResult
	{
		YES,
		NO
	}

	public enum eSharingDescription
	{
		SENT,
		CANCELLED,
		FAILED
	}

	public struct sSharingDelegate
	{
		public eSharingResult result;
		public eSharingDescription description;
	}

	public delegate void SharingResultDelegate(sSharingDelegate result);

	private const string SHARING_JAVA_CLASS = "com.NativeUtilities.Sharing.Sharing";

	private static SharingManager m_Instance;

	public SharingResultDelegate m_SharingResult;

	public static SharingManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject managerObject = new GameObject(typeof(SharingManager).Name);
				DontDestroyOnLoad(managerObject);
				m_Instance = managerObject.AddComponent<SharingManager>();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// On Android a mail intent can always be started: the device picks or offers a mail app.
	/// </summary>
	public bool CanSendEmail()
	{
		return Application.platform == RuntimePlatform.Android;
	}

	public void SendEmail(EmailData emailData)
	{
		using (AndroidJavaClass sharing = new AndroidJavaClass(SHARING_JAVA_CLASS))
		{
			sharing.CallStatic("SendEmail", emailData.Subject, emailData.Body, emailData.IsHtml, name);
		}
	}

	/// <summary>
	/// Called by the Java side with "SENT", "CANCELLED" or "FAILED".
	/// </summary>
	public void MailComposerFinished(string description)
	{
		sSharingDelegate result = new sSharingDelegate();
		result.description = (eSharingDescription)Enum.Parse(typeof(eSharingDescription), description);
		result.result = result.description == eSharingDescription.FAILED ? eSharingResult.NO : eSharingResult.YES;

		SharingResultDelegate sharingResult = m_SharingResult;
		m_SharingResult = null;
		if (sharingResult != null)
		{
			sharingResult(result);
		}
	}
}
