/*
 * Forwards touch handler callbacks to an owner that implements ITouchable, and records the latest
 * phase in m_TouchComponentState. The constructor requires such an owner and makes this object the
 * delegate of the inherited touch handler, with touch swallowing enabled. A touch counts as begun
 * only when the owner's OnTouchBegan returns true; otherwise the state falls back to TouchCancel.
 */
using UnityEngine;

public class TouchableController : BaseTouchComponent, ITouchHandler
{
	protected ITouchable m_Touchable = null;
	
	public enum TouchableComponentState
	{
		TouchBegan,
		TouchMoved,
		TouchEnded,
		TouchCancel
	}
	
	/// <summary>
	/// Starts at TouchCancel, the idle value before any touch.
	/// </summary>
	public TouchableController.TouchableComponentState m_TouchComponentState = TouchableController.TouchableComponentState.TouchCancel;

	public TouchableController( object owner ) : base( owner )
	{
		if( !( owner is ITouchable ) )
		{
			// Throws when the owner does not implement ITouchable, so m_Touchable is never null
			// afterwards.
			throw new UnityException ("GameObject must implement a TouchableInterface to use a TouchableController.");
		}
		
		m_Touchable = owner as ITouchable;
		
		// The inherited handler is marked as swallowing touches, and its callbacks are routed to
		// this object.
		m_TouchHandler.m_swallowsTouches = true;
		m_TouchHandler.m_delegate = this;
	}
	
	~TouchableController ()
	{
		m_Touchable = null;
	}

	public bool FingerBegin( TouchEvent evt )
	{
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchBegan;
		
		if( m_Touchable.OnTouchBegan( evt ) )
		{
			return true;
		}
		
		// A touch the owner refuses is recorded as cancelled, and false is returned so the handler
		// can treat it as not taken.
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchCancel;
		return false;
	}

	public void FingerMove( TouchEvent evt )
	{
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchMoved;
		m_Touchable.OnTouchMoved( evt );
	}

	public void FingerEnd( TouchEvent evt )
	{
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchEnded;
		m_Touchable.OnTouchEnded( evt );
	}

	/// <summary>
	/// Cancel also calls OnTouchEnded; the owner can tell it apart only because
	/// m_TouchComponentState is TouchCancel.
	/// </summary>
	public void FingerCancel( TouchEvent evt )
	{
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchCancel;
		m_Touchable.OnTouchEnded( evt );
	}
	
	/// <summary>
	/// An explicit interface implementation that exposes the inherited Owner through ITouchHandler.
	/// </summary>
	GameObject ITouchHandler.Owner
	{
		get
		{
			return Owner;
		}
	}
}
