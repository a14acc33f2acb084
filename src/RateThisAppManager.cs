/// <summary>
/// Asks the player to rate the app in its store. The prompt is the game's own window
/// (RalvezaRateThisAppView), opened with the flow action "RATE_THIS_APP"; its buttons report back
/// here. Rated, never-rate and the count of events since the last prompt are saved.
/// </summary>
public class RateThisAppManager
{
	private const string RATE_THIS_APP_ACTION = "RATE_THIS_APP";
	private const string STORE_URL = "market://details?id=";
	private const string RATED_KEY = "RATE_THIS_APP_RATED";
	private const string NEVER_RATE_KEY = "RATE_THIS_APP_NEVER";
	private const string EVENT_COUNT_KEY = "RATE_THIS_APP_EVENT_COUNT";

	private static RateThisAppManager m_Instance;

	private string m_AppId;
	private int m_CompletionPromptCount;

	public static RateThisAppManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new RateThisAppManager();
			}
			return m_Instance;
		}
	}

	public bool IsAppRated
	{
		get { return SaveManager.Instance.Load(RATED_KEY, false); }
	}

	/// <summary>
	/// The prompt comes once more than completionPromptCount events have been counted.
	/// </summary>
	public void Initialize(string appId, int completionPromptCount)
	{
		m_AppId = appId;
		m_CompletionPromptCount = completionPromptCount;
	}

	/// <summary>
	/// Counts an event; onCondition allows the prompt if enough events have passed.
	/// </summary>
	public void PromptAppRater(bool onCondition)
	{
		int eventCount = SaveManager.Instance.Load(EVENT_COUNT_KEY, 0) + 1;
		SaveManager.Instance.Save(EVENT_COUNT_KEY, eventCount);

		if (onCondition && eventCount > m_CompletionPromptCount && !IsAppRated && !SaveManager.Instance.Load(NEVER_RATE_KEY, false))
		{
			PromptAppRaterNow();
		}
	}

	public void PromptAppRaterNow()
	{
		FlowManager.Instance.TriggerAction(RATE_THIS_APP_ACTION);
	}

	public void RateBtnClickedOnCustomWindow()
	{
		SaveManager.Instance.Save(RATED_KEY, true);
		Utils.OpenStore(m_AppId, STORE_URL + m_AppId);
	}

	public void RateLaterBtnClickedOnCustomWindow()
	{
		SaveManager.Instance.Save(EVENT_COUNT_KEY, 0);
	}

	public void NeverRateBtnClickedOnCustomWindow()
	{
		SaveManager.Instance.Save(NEVER_RATE_KEY, true);
	}
}
