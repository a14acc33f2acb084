using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// Runs a flow read from an XML file of Resources (see Resources/XML/Flow.xml). Each view is a scene
/// loaded additively by name whose root object, named like the scene, carries the View. Opening a
/// view closes the open ones (their root objects are destroyed); a popup opens over the current
/// view, which gets GainFocus when the popup closes. Android's back key triggers
/// "ANDROID_BACK_BUTTON".
/// </summary>
public class FlowManager : MonoBehaviour
{
	private const string FROM_KEY = "FROM";
	private const string ACTION_KEY = "ACTION";
	private const string PREVIOUS_VIEW = "PREVIOUS";

	private class OpenedView
	{
		public string m_Name;
		public GameObject m_Root;
		public View m_View;
	}

	private static FlowManager m_Instance = null;

	/// <summary>
	/// Shown (instantiated once, as m_LoadingInstance) while the scene of a full view loads.
	/// </summary>
	public GameObject m_LoadingPrefab;
	public GameObject m_LoadingInstance;

	private XmlElement m_Flow;
	/// <summary>
	/// The open views: the full view first, then the popups over it.
	/// </summary>
	private List<OpenedView> m_Views = new List<OpenedView>();
	/// <summary>
	/// Full views opened in this flow, for "PREVIOUS"; reopening one drops those after it.
	/// </summary>
	private List<string> m_History = new List<string>();

	public static FlowManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject go = new GameObject("FlowManager");
				DontDestroyOnLoad(go);
				m_Instance = go.AddComponent<FlowManager>();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// The top view: the last popup opened, else the full view.
	/// </summary>
	public View CurrentView
	{
		get { return m_Views.Count > 0 ? m_Views[m_Views.Count - 1].m_View : null; }
	}

	/// <summary>
	/// True from an action that opens a view until its scene is loaded; actions are ignored meanwhile.
	/// </summary>
	public bool IsBusy { get; private set; }

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			TriggerAction("ANDROID_BACK_BUTTON");
		}
	}

	public void Launch(string flowXmlPath, string startView, bool launchLoading)
	{
		LaunchWithAction(flowXmlPath, startView, launchLoading, false, null, null);
	}

	/// <summary>
	/// Starts the flow of flowXmlPath at startView, loaded with parameters, and triggers action once
	/// it is open. With launchDelayedExit the views of the previous flow close only when startView
	/// is loaded.
	/// </summary>
	public void LaunchWithAction(string flowXmlPath, string startView, bool launchLoading, bool launchDelayedExit, Dictionary<string, object> parameters, string action)
	{
		XmlDocument document = new XmlDocument();
		document.LoadXml(((TextAsset)Resources.Load(flowXmlPath)).text);
		m_Flow = document.DocumentElement;
		m_History.Clear();

		parameters = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
		if (m_Views.Count > 0)
		{
			parameters[FROM_KEY] = m_Views[m_Views.Count - 1].m_Name;
		}
		OpenView(startView, parameters, launchLoading, launchDelayedExit, action);
	}

	/// <summary>
	/// The current view gets the action first (OnTriggerAction); then the action is looked up among
	/// the current view's actions, then the flow's. parameters are copied and get "FROM" (the
	/// current view), "ACTION" and "CALLER_OBJECT" (caller, if any).
	/// </summary>
	public void TriggerAction(string action, Dictionary<string, object> parameters = null, object caller = null)
	{
		if (IsBusy || m_Views.Count == 0)
		{
			Debug.Log("FlowManager: " + action + " ignored");
			return;
		}
		OpenedView current = m_Views[m_Views.Count - 1];
		parameters = parameters == null ? new Dictionary<string, object>() : new Dictionary<string, object>(parameters);
		parameters[FROM_KEY] = current.m_Name;
		parameters[ACTION_KEY] = action;
		if (caller != null)
		{
			parameters[RalvezaCst.CALLER_PARAM] = caller;
		}

		// The view may have opened or closed a view itself.
		if (!current.m_View.OnTriggerAction(action, parameters) || IsBusy || current != m_Views[m_Views.Count - 1])
		{
			return;
		}

		XmlElement node = FindChild(FindChild(m_Flow, "view", current.m_Name), "action", action) ?? FindChild(m_Flow, "action", action);
		if (node == null)
		{
			return;
		}
		foreach (XmlElement param in node.GetElementsByTagName("param"))
		{
			string name = param.GetAttribute("name");
			if (!parameters.ContainsKey(name))
			{
				string value = param.GetAttribute("value");
				parameters[name] = value == "true" || value == "false" ? (object)(value == "true") : value;
			}
		}

		string target = node.GetAttribute("view");
		if (node.GetAttribute("close") == "true")
		{
			ClosePopup(parameters);
		}
		else if (target == PREVIOUS_VIEW)
		{
			if (m_History.Count > 1)
			{
				OpenView(m_History[m_History.Count - 2], parameters, true, false, null);
			}
		}
		else if (target != string.Empty && !(target == current.m_Name && IsPopup(target)))
		{
			OpenView(target, parameters, true, false, null);
		}
	}

	private void ClosePopup(Dictionary<string, object> parameters)
	{
		if (m_Views.Count > 1)
		{
			Destroy(m_Views[m_Views.Count - 1].m_Root);
			m_Views.RemoveAt(m_Views.Count - 1);
			CurrentView.GainFocus(parameters);
		}
	}

	private void OpenView(string viewName, Dictionary<string, object> parameters, bool showLoading, bool delayedExit, string action)
	{
		if (!IsPopup(viewName))
		{
			StopAllCoroutines();
		}
		StartCoroutine(LoadView(viewName, parameters, showLoading, delayedExit, action));
	}

	private IEnumerator LoadView(string viewName, Dictionary<string, object> parameters, bool showLoading, bool delayedExit, string action)
	{
		IsBusy = true;
		bool popup = IsPopup(viewName);
		string scene = FindChild(m_Flow, "view", viewName).GetAttribute("scene");
		if (!popup)
		{
			ShowLoading(showLoading);
			if (!delayedExit)
			{
				CloseViews();
			}
			// Lets destroyed roots go before a scene of the same name loads again.
			yield return null;
		}
		yield return Application.LoadLevelAdditiveAsync(scene);

		OpenedView opened = new OpenedView();
		opened.m_Name = viewName;
		opened.m_Root = GameObject.Find(scene);
		opened.m_View = opened.m_Root.GetComponentInChildren<View>();
		if (!popup)
		{
			CloseViews();
			int index = m_History.IndexOf(viewName);
			if (index >= 0)
			{
				m_History.RemoveRange(index, m_History.Count - index);
			}
			m_History.Add(viewName);
			ShowLoading(false);
		}
		m_Views.Add(opened);
		IsBusy = false;
		Debug.Log("FlowManager: " + viewName + " opened");

		opened.m_View.OnViewLoaded(parameters);
		yield return null;
		opened.m_View.Open();
		if (!string.IsNullOrEmpty(action))
		{
			TriggerAction(action);
		}
	}

	private void CloseViews()
	{
		foreach (OpenedView view in m_Views)
		{
			Destroy(view.m_Root);
		}
		m_Views.Clear();
	}

	private void ShowLoading(bool show)
	{
		if (show && m_LoadingInstance == null && m_LoadingPrefab != null)
		{
			m_LoadingInstance = (GameObject)Instantiate(m_LoadingPrefab);
			m_LoadingInstance.transform.parent = transform;
		}
		if (m_LoadingInstance != null)
		{
			m_LoadingInstance.SetActive(show);
		}
	}

	private bool IsPopup(string viewName)
	{
		return FindChild(m_Flow, "view", viewName).GetAttribute("popup") == "true";
	}

	private static XmlElement FindChild(XmlElement parent, string tag, string name)
	{
		if (parent != null)
		{
			foreach (XmlNode node in parent.ChildNodes)
			{
				XmlElement element = node as XmlElement;
				if (element != null && element.Name == tag && element.GetAttribute("name") == name)
				{
					return element;
				}
			}
		}
		return null;
	}
}
