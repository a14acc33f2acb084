using UnityEngine;

/// <summary>
/// The drag area of a scroll list: a vertical drag scrolls m_ScrollItemController. It sees touches
/// before the slots without swallowing them, and holds the touch (IsTouchLocked) only once the finger
/// moves. Observers get TouchableController.TouchableComponentState.TouchMoved on each move and
/// TouchEnded when the drag ends.
/// </summary>
public class ScrollTouchController : BaseTouchable, ITouchable
{
	public ScrollItemController m_ScrollItemController;

	private TouchableController m_TouchCtrl;
	private float m_LastY;

	private void Awake()
	{
		m_TouchCtrl = new TouchableController(this);
		m_TouchCtrl.getTouchHandler().m_swallowsTouches = false;
		m_TouchCtrl.RegisterTouchComponent(TouchHandler.Priority.Highest);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		m_TouchCtrl.UnregisterTouchComponent();
	}

	public bool OnTouchBegan(TouchEvent evt)
	{
		if (m_State == BaseTouchableState.isDeactive)
		{
			return false;
		}
		m_LastY = evt.WorldPosition.y;
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		if (m_ScrollItemController != null)
		{
			m_ScrollItemController.Scroll(evt.WorldPosition.y - m_LastY);
		}
		m_LastY = evt.WorldPosition.y;
		IsTouchLocked = true;
		NotifyObservers(TouchableController.TouchableComponentState.TouchMoved);
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		if (IsTouchLocked)
		{
			IsTouchLocked = false;
			NotifyObservers(TouchableController.TouchableComponentState.TouchEnded);
		}
	}
}
