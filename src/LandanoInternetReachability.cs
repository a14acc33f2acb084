using UnityEngine;

/// <summary>
/// Whether the internet can be reached, from the engine's Application.internetReachability. Once
/// initialised it checks every frame and tells the registered callbacks of each change. Created
/// with its own object, kept across scenes, on first use.
/// </summary>
public class LandanoInternetReachability : MonoBehaviour
{
	public delegate void OnReacheabiltyChanged(bool isReachable);

	private static LandanoInternetReachability m_Instance;

	private OnReacheabiltyChanged m_Callbacks;
	private bool m_WasReachable;

	public static LandanoInternetReachability Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject managerObject = new GameObject(typeof(LandanoInternetReachability).Name);
				DontDestroyOnLoad(managerObject);
				m_Instance = managerObject.AddComponent<LandanoInternetReachability>();
			}
			return m_Instance;
		}
	}

	public static bool IsInstanceNull
	{
		get { return m_Instance == null; }
	}

	public bool IsInternetReachable
	{
		get { return Application.internetReachability != NetworkReachability.NotReachable; }
	}

	private void Awake()
	{
		enabled = false;
	}

	public void Initialize()
	{
		m_WasReachable = IsInternetReachable;
		enabled = true;
	}

	public void RegisterCallback(OnReacheabiltyChanged callback)
	{
		m_Callbacks += callback;
	}

	public void UnRegisterCallback(OnReacheabiltyChanged callback)
	{
		m_Callbacks -= callback;
	}

	private void Update()
	{
		bool isReachable = IsInternetReachable;
		if (isReachable != m_WasReachable)
		{
			m_WasReachable = isReachable;
			if (m_Callbacks != null)
			{
				m_Callbacks(isReachable);
			}
		}
	}
}
