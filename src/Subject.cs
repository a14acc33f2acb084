using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component that notifies its registered observers, in registration order.
/// </summary>
public class Subject : MonoBehaviour, ISubject
{
	private List<IObserver> m_Observers = new List<IObserver>();

	/// <summary>
	/// Registering an observer twice keeps one registration.
	/// </summary>
	public void RegisterObserver(IObserver observer)
	{
		if (!m_Observers.Contains(observer))
		{
			m_Observers.Add(observer);
		}
	}

	public void UnregisterObserver(IObserver observer)
	{
		m_Observers.Remove(observer);
	}

	/// <summary>
	/// Observers may register or unregister while being notified; those registered when the call
	/// starts are the ones notified.
	/// </summary>
	public void NotifyObservers(object aArgs = null)
	{
		foreach (IObserver observer in m_Observers.ToArray())
		{
			observer.OnNotify(this, aArgs);
		}
	}

	protected virtual void OnDestroy()
	{
		m_Observers.Clear();
	}
}
