using UnityEngine;

/// <summary>
/// Touch button. A touch beginning on its collider presses it (OnButtonDown), and on release
/// OnButtonUp runs, then OnButtonFire if the finger is still on it, else the press is canceled.
/// Observers get one UIButton.Events value per event.
/// </summary>
public class UIButton : BaseTouchable
{
	/// <summary>
	/// The notifications of a button. Fire is also eSubjectNotifications.ON_RELEASE,
	/// ButtonComponent.ButtonState.ButtonFire, BaseTouchableState.isFire and TouchReleaseState.Click.
	/// </summary>
	public enum Events
	{
		Fire = 0,
		Down = 1,
		Up = 2,
		Canceled = 3
	}

	public enum eSubjectNotifications
	{
		ON_RELEASE = (int)Events.Fire
	}

	public int m_UIButtonID;
	public string m_ButtonUpSpriteName = string.Empty;
	public string m_ButtonDownSpriteName = string.Empty;
	public int m_ButtonUpAnimationId = -1;
	public int m_ButtonDownAnimationId = -1;

	protected ButtonComponent buttonCtrl;

	private bool m_IsEnabled = true;

	protected virtual void Awake()
	{
		buttonCtrl = new ButtonComponent(this);
		buttonCtrl.RegisterTouchComponent(TouchHandler.Priority.Normal);
	}

	protected virtual void Start()
	{
		SwitchAnimatedSprite(m_ButtonUpAnimationId);
		SwitchSprite(m_ButtonUpSpriteName);
	}

	protected override void OnDestroy()
	{
		base.OnDestroy();
		buttonCtrl.UnregisterTouchComponent();
	}

	/// <summary>
	/// A disabled button refuses new touches.
	/// </summary>
	public void SetEnabled(bool enabled)
	{
		m_IsEnabled = enabled;
	}

	/// <summary>
	/// Returns true to claim the touch.
	/// </summary>
	public virtual bool OnButtonDown()
	{
		SwitchAnimatedSprite(m_ButtonDownAnimationId);
		SwitchSprite(m_ButtonDownSpriteName);
		buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonDown;
		NotifyObservers(Events.Down);
		return true;
	}

	public virtual void OnButtonUp()
	{
		SwitchAnimatedSprite(m_ButtonUpAnimationId);
		SwitchSprite(m_ButtonUpSpriteName);
		buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonUp;
		NotifyObservers(Events.Up);
	}

	public virtual void OnButtonFire()
	{
		buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonFire;
		NotifyObservers(Events.Fire);
	}

	internal bool Press()
	{
		if (!enabled || !m_IsEnabled || m_State == BaseTouchableState.isDeactive)
		{
			return false;
		}
		IsTouchLocked = true;
		IsTouchLocked = OnButtonDown();
		return IsTouchLocked;
	}

	internal void Release(bool isInside)
	{
		IsTouchLocked = false;
		OnButtonUp();
		if (isInside)
		{
			OnButtonFire();
		}
		else
		{
			buttonCtrl.m_ButtonState = ButtonComponent.ButtonState.ButtonCanceled;
			NotifyObservers(Events.Canceled);
		}
	}

	protected void SwitchAnimatedSprite(int animationId)
	{
		tk2dAnimatedSprite sprite = GetComponent<tk2dAnimatedSprite>();
		if (sprite != null && animationId >= 0)
		{
			sprite.Play(animationId);
		}
	}

	protected void SwitchSprite(string spriteName)
	{
		tk2dSprite sprite = GetComponent<tk2dSprite>();
		if (sprite != null && !string.IsNullOrEmpty(spriteName))
		{
			sprite.spriteId = sprite.GetSpriteIdByName(spriteName);
		}
	}
}
