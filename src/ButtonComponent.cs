/// <summary>
/// The touch component of a UIButton: a touch beginning on the button presses it, and ending on it
/// fires it. Claimed touches are swallowed.
/// </summary>
public class ButtonComponent : BaseTouchComponent, ITouchHandler
{
	/// <summary>
	/// Same values as UIButton.Events, so a listener may decode a button notification with either.
	/// </summary>
	public enum ButtonState
	{
		ButtonFire = (int)UIButton.Events.Fire,
		ButtonDown = (int)UIButton.Events.Down,
		ButtonUp = (int)UIButton.Events.Up,
		ButtonCanceled = (int)UIButton.Events.Canceled
	}

	public ButtonComponent.ButtonState m_ButtonState = ButtonComponent.ButtonState.ButtonUp;

	private UIButton m_Button;

	public ButtonComponent(UIButton button) : base(button)
	{
		m_Button = button;
		m_TouchHandler.m_swallowsTouches = true;
		m_TouchHandler.m_delegate = this;
	}

	public bool FingerBegin(TouchEvent evt)
	{
		return m_Button.Press();
	}

	public void FingerMove(TouchEvent evt)
	{
	}

	public void FingerEnd(TouchEvent evt)
	{
		m_Button.Release(TouchHandler.HitTest(Owner, evt.WorldPosition));
	}

	public void FingerCancel(TouchEvent evt)
	{
		m_Button.Release(false);
	}
}
