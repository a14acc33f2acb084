/// <summary>
/// How a button touch was released, as notified by UIButton; Click has the value of UIButton.Events.Fire.
/// </summary>
public enum TouchReleaseState
{
	Click = (int)UIButton.Events.Fire
}
