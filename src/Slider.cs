using UnityEngine;

/// <summary>
/// Parents' gate slider: this object (the knob, with its collider) is dragged along its local x from
/// m_StartX towards m_EndX. On release observers are notified; IsUnlocked tells whether the knob
/// reached m_EndX, otherwise it goes back to m_StartX. Once m_IsClosing is set it takes no touch.
/// </summary>
public class Slider : Subject, ITouchable
{
	public float m_StartX;
	public float m_EndX;
	public bool m_IsClosing;

	private TouchableController m_TouchCtrl;
	private float m_GrabOffset;

	public bool IsUnlocked { get; private set; }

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
		if (m_IsClosing)
		{
			return false;
		}
		m_GrabOffset = transform.localPosition.x - LocalX(evt);
		return true;
	}

	public void OnTouchMoved(TouchEvent evt)
	{
		SetX(Mathf.Clamp(LocalX(evt) + m_GrabOffset, Mathf.Min(m_StartX, m_EndX), Mathf.Max(m_StartX, m_EndX)));
	}

	public void OnTouchEnded(TouchEvent evt)
	{
		if (m_IsClosing)
		{
			return;
		}
		IsUnlocked = Mathf.Approximately(transform.localPosition.x, m_EndX);
		NotifyObservers();
		if (!IsUnlocked)
		{
			SetX(m_StartX);
		}
	}

	private float LocalX(TouchEvent evt)
	{
		return transform.parent != null ? transform.parent.InverseTransformPoint(evt.WorldPosition).x : evt.WorldPosition.x;
	}

	private void SetX(float x)
	{
		Vector3 position = transform.localPosition;
		transform.localPosition = new Vector3(x, position.y, position.z);
	}
}
