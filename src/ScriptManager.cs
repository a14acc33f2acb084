using System.Collections.Generic;

/// <summary>
/// Runs a script as a chain of events and keeps, by name, the objects that listen to it
/// (the animation managers and containers).
/// </summary>
public class ScriptManager
{
	private static ScriptManager m_Instance;

	private Dictionary<string, object> m_Listeners = new Dictionary<string, object>();
	private EventTreeNode m_CurrentEventNode;

	public static ScriptManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				m_Instance = new ScriptManager();
			}
			return m_Instance;
		}
	}

	public void RegisterListener(string listenerName, object listener)
	{
		m_Listeners[listenerName] = listener;
	}

	public void UnregisterListener(string listenerName)
	{
		m_Listeners.Remove(listenerName);
	}

	/// <summary>
	/// Null while no script runs.
	/// </summary>
	public EventTreeNode getCurrentEventNode()
	{
		return m_CurrentEventNode;
	}

	public void LoadNextEvent()
	{
		if (m_CurrentEventNode != null)
		{
			m_CurrentEventNode = m_CurrentEventNode.m_NextNode;
		}
	}
}
