/// <summary>
/// Button that stays on once fired: after its Fire it switches on and notifies
/// NotificationType.OnButtonOn. SetButtonOn only changes its look, without notifying.
/// </summary>
public class UIToggleButton : UIButton
{
	public string m_ButtonOnSpriteName = string.Empty;
	public int m_ButtonOnAnimationId = -1;

	private bool m_IsOn;

	public void SetButtonOn(bool isOn)
	{
		m_IsOn = isOn;
		SwitchAnimatedSprite(isOn ? m_ButtonOnAnimationId : m_ButtonUpAnimationId);
		SwitchSprite(isOn ? m_ButtonOnSpriteName : m_ButtonUpSpriteName);
	}

	public override void OnButtonUp()
	{
		base.OnButtonUp();
		SetButtonOn(m_IsOn);
	}

	public override void OnButtonFire()
	{
		base.OnButtonFire();
		SetButtonOn(true);
		NotifyObservers(NotificationType.OnButtonOn);
	}
}
