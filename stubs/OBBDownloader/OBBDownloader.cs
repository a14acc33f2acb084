// Stand-in for the Google Play expansion-file (OBB) downloader plug-in: succeeds only when the expansion file is on this machine; no licence is checked or passed.
using System.IO;
using UnityEngine;

public class OBBDownloader
{
	public delegate void DownloadSuccessDelegate();

	/// <summary>
	/// Name of the game's main expansion file, as Google Play names it (main.versionCode.package.obb).
	/// </summary>
	public const string EXPANSION_FILE_NAME = "main.1.com.telratia.ralvezahouseofpuzzles.obb";

	private static OBBDownloader m_Instance;

	public DownloadSuccessDelegate m_DownloadSucceeded;

	public static OBBDownloader Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new OBBDownloader();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	/// <summary>
	/// Where the expansion file must be for DownloadOBB to succeed.
	/// </summary>
	public static string ExpansionFilePath
	{
		get { return Path.Combine(Application.persistentDataPath, EXPANSION_FILE_NAME); }
	}

	/// <summary>
	/// The licence key is not used: no licence is checked.
	/// </summary>
	public void Init(string base64PublicKey)
	{
	}

	/// <summary>
	/// Raises m_DownloadSucceeded when the expansion file is present; otherwise the download fails and nothing is raised.
	/// </summary>
	public void DownloadOBB()
	{
		if (!File.Exists(ExpansionFilePath))
		{
			Debug.Log("OBBDownloader: expansion file missing, download failed: " + ExpansionFilePath);
		}
		else if (m_DownloadSucceeded != null)
		{
			m_DownloadSucceeded();
		}
	}
}
