/// <summary>
/// Caches the game's interstitial locations and shows one at a location only while
/// interstitials are enabled and not suspended, caching the next one after it.
/// </summary>
public class ChartboostInterstitialManager
{
	private static readonly string[] LOCATIONS = new string[] {RalvezaCst.CHARTBOOST_LOCATION_APP_LAUNCH, RalvezaCst.CHARTBOOST_LOCATION_MAIN_MENU,
															RalvezaCst.CHARTBOOST_LOCATION_1ST_PUZZLE, RalvezaCst.CHARTBOOST_LOCATION_2ND_PUZZLE};

	private static ChartboostInterstitialManager m_Instance = null;

	public static ChartboostInterstitialManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ChartboostInterstitialManager();
			}
			return m_Instance;
		}
	}

	public void CacheAllInterstitials()
	{
		foreach (string location in LOCATIONS)
		{
			ChartboostPlugin.Instance.CacheInterstitialAtLocation(location);
		}
	}

	public void ShowManagedInterstitialAtLocation(string location)
	{
		ChartboostPlugin plugin = ChartboostPlugin.Instance;
		if (plugin.AreInterstitialsEnabled() && !plugin.AreInterstitialsSuspended())
		{
			plugin.ShowInterstitialAtLocation(location);
			plugin.CacheInterstitialAtLocation(location);
		}
	}
}
