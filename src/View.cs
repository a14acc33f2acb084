using System.Collections.Generic;

/// <summary>
/// A screen or popup of the flow: the View on the root object of the view's scene. The
/// FlowManager calls OnViewLoaded, then OnViewOpened a frame later, GainFocus when a popup over it
/// closes, and OnTriggerAction before acting on an action. Observers are notified with the
/// parameters the view was loaded with (when it opens) and with those it regains the focus with.
/// </summary>
public class View : SubjectObserver
{
	protected Dictionary<string, object> m_Parameters;

	/// <summary>
	/// parameters is never null; "FROM" is the previous view and "ACTION" the action that led here.
	/// </summary>
	public virtual void OnViewLoaded(Dictionary<string, object> parameters)
	{
		m_Parameters = parameters;
	}

	protected virtual void OnViewOpened()
	{
		NotifyObservers(m_Parameters);
	}

	/// <summary>
	/// Called when the popup over this view closed; "FROM" is that popup and "ACTION" the action
	/// that closed it.
	/// </summary>
	public virtual void GainFocus(Dictionary<string, object> parameters)
	{
		NotifyObservers(parameters);
	}

	/// <summary>
	/// Returning false stops the flow from acting on the action.
	/// </summary>
	public virtual bool OnTriggerAction(string action, Dictionary<string, object> parameters)
	{
		return true;
	}

	internal void Open()
	{
		OnViewOpened();
	}
}
