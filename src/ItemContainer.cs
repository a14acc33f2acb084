/// <summary>
/// A touchable slot of a scroll list. Observers get the touch phase as a
/// TouchableController.TouchableComponentState: TouchBegan, then TouchEnded for a tap (released on
/// the slot) or TouchCancel.
/// </summary>
public class ItemContainer : BaseTouchable, ITouchable
{
	private TouchableController m_TouchCtrl;

	private void Awake()
	{
		m_TouchCtrl = new TouchableController(this);
		m_TouchCtrl.RegisterTouchComponent(TouchHandler.Priority.Normal);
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
		IsTouchLocked = true;
		NotifyObservers(TouchableController.TouchableComponentState.TouchBegan);
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		IsTouchLocked = false;
		bool isTap = m_TouchCtrl.m_TouchComponentState == TouchableController.TouchableComponentState.TouchEnded
			&& TouchHandler.HitTest(gameObject, evt.WorldPosition);
		NotifyObservers(isTap ? TouchableController.TouchableComponentState.TouchEnded : TouchableController.TouchableComponentState.TouchCancel);
	}
}
