using UnityEngine;

/// <summary>
/// What the game knows of the device. On creation it saves the OS version under
/// "hardwareSystemVersion", where the club reads it.
/// </summary>
public class HardwareManager
{
	public enum eHardwareDeviceType
	{
		Android,
		iOS
	}

	private const string SYSTEM_VERSION_KEY = "hardwareSystemVersion";

	private static HardwareManager m_Instance;

	public static HardwareManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new HardwareManager();
			}
			return m_Instance;
		}
	}

	private HardwareManager()
	{
		PlayerPrefs.SetString(SYSTEM_VERSION_KEY, SystemInfo.operatingSystem);
	}

	public eHardwareDeviceType HardwareDeviceType
	{
		get { return Application.platform == RuntimePlatform.IPhonePlayer ? eHardwareDeviceType.iOS : eHardwareDeviceType.Android; }
	}

	public bool HasInternetConnection()
	{
		return LandanoInternetReachability.Instance.IsInternetReachable;
	}
}
