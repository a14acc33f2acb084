/// <summary>
/// A subject that takes touches: it refuses new ones while deactivated, and IsTouchLocked is true
/// while it holds a touch (TouchableGroup deactivates the others meanwhile).
/// </summary>
public class BaseTouchable : Subject
{
	/// <summary>
	/// isFire has the value of UIButton.Events.Fire, the notification a button sends when fired.
	/// </summary>
	public enum BaseTouchableState
	{
		isFire = (int)UIButton.Events.Fire,
		isActive = 5,
		isDeactive = 6
	}

	public BaseTouchable.BaseTouchableState m_State = BaseTouchable.BaseTouchableState.isActive;

	public bool IsTouchLocked { get; protected set; }

	public void SetActive(bool isActive)
	{
		m_State = isActive ? BaseTouchableState.isActive : BaseTouchableState.isDeactive;
	}
}
