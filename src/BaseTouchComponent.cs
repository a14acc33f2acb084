using UnityEngine;

/// <summary>
/// Plain base of the touch components: ties a TouchHandler to an owner (a component or a GameObject)
/// whose collider receives the touches.
/// </summary>
public class BaseTouchComponent
{
	protected TouchHandler m_TouchHandler = new TouchHandler();

	private object m_Owner;

	public BaseTouchComponent(object owner)
	{
		m_Owner = owner;
	}

	public GameObject Owner
	{
		get
		{
			Component component = m_Owner as Component;
			return component != null ? component.gameObject : m_Owner as GameObject;
		}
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
