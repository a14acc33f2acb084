using UnityEngine;

/// <summary>
/// Plain base of the touch components: ties a TouchHandler to an owner component whose collider
/// receives the touches.
/// </summary>
public class BaseTouchComponent
{
	protected TouchHandler m_TouchHandler = new TouchHandler();

	private Component m_Owner;

	public BaseTouchComponent(object owner)
	{
		m_Owner = owner as Component;
	}

	/// <summary>
	/// Null once the owner is destroyed.
	/// </summary>
	public GameObject Owner
	{
		get { return m_Owner != null ? m_Owner.gameObject : null; }
	}

	public void RegisterTouchComponent(TouchHandler.Priority priority)
	{
		m_TouchHandler.Register(priority);
	}

	public void UnregisterTouchComponent()
	{
		m_TouchHandler.Unregister();
	}

	public TouchHandler getTouchHandler()
	{
		return m_TouchHandler;
	}
}
