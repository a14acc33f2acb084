/// <summary>
/// Cross-platform front of the Chartboost ads; hands on to the Android plug-in. Interstitials
/// stay off once disabled (a pack was bought).
/// </summary>
public class ChartboostPlugin
{
	private static ChartboostPlugin m_Instance = null;

	private bool m_IsInitialized = false;
	private bool m_AreInterstitialsEnabled = true;

	public static ChartboostPlugin Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ChartboostPlugin();
			}
			return m_Instance;
		}
	}

	public void Init()
	{
		ChartboostPlugin_Android.Init();
		m_IsInitialized = true;
	}

	public void DisableInterstitials()
	{
		m_AreInterstitialsEnabled = false;
		ChartboostPlugin_Android.DisableInterstitials();
	}

	public bool AreInterstitialsEnabled()
	{
		return m_AreInterstitialsEnabled;
	}

	/// <summary>
	/// Interstitials are held back until the plug-in is initialised.
	/// </summary>
	public bool AreInterstitialsSuspended()
	{
		return !m_IsInitialized;
	}

	public void CacheInterstitialAtLocation(string location)
	{
		ChartboostPlugin_Android.CacheInterstitialAtLocation(location);
	}

	public void ShowInterstitialAtLocation(string location)
	{
		ChartboostPlugin_Android.ShowInterstitialAtLocation(location);
	}
}
