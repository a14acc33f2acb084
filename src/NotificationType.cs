/// <summary>
/// Notification of a UIToggleButton, sent after its Fire; kept apart from the UIButton.Events values.
/// </summary>
public enum NotificationType
{
	OnButtonOn = 4
}
