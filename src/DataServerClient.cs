/// <summary>
/// The client of the company data server: which app asks, and in which language it wants its data.
/// </summary>
public class DataServerClient
{
	private static DataServerClient m_Instance;

	public static DataServerClient Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new DataServerClient();
			}
			return m_Instance;
		}
	}

	public string AppName { get; private set; }

	public string Language { get; private set; }

	public void Initialize(string appName, string language)
	{
		AppName = appName;
		Language = language;
	}

	public void SetLanguage(string language)
	{
		Language = language;
	}
}
