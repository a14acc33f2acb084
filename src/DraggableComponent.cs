using UnityEngine;

/// <summary>
/// Drags its ITouchable owner with the finger in x and y, once the owner accepts the touch in
/// OnTouchBegan; the owner keeps the offset at which it was grabbed and its own z.
/// </summary>
public class DraggableComponent : BaseTouchComponent, ITouchHandler
{
	private ITouchable m_Touchable;
	private Vector3 m_GrabOffset;

	public DraggableComponent(object owner) : base(owner)
	{
		m_Touchable = (ITouchable)owner;
		m_TouchHandler.m_swallowsTouches = true;
		m_TouchHandler.m_delegate = this;
	}

	public bool FingerBegin(TouchEvent evt)
	{
		if (!m_Touchable.OnTouchBegan(evt))
		{
			return false;
		}
		m_GrabOffset = Owner.transform.position - evt.WorldPosition;
		return true;
	}

	public void FingerMove(TouchEvent evt)
	{
		Transform owner = Owner.transform;
		Vector3 position = evt.WorldPosition + m_GrabOffset;
		owner.position = new Vector3(position.x, position.y, owner.position.z);
		m_Touchable.OnTouchMoved(evt);
	}

	public void FingerEnd(TouchEvent evt)
	{
		m_Touchable.OnTouchEnded(evt);
	}

	public void FingerCancel(TouchEvent evt)
	{
		m_Touchable.OnTouchEnded(evt);
	}
}
