using UnityEngine;

/// <summary>
/// Forwards touch callbacks to an owner that must implement ITouchable and records the current
/// phase.
/// </summary>
public class TouchableController : BaseTouchComponent, ITouchHandler
{
	protected ITouchable m_DraggableObj = null;
	
	public enum TouchableComponentState
	{
		TouchBegan,
		TouchMoved,
		TouchEnded,
		TouchCancel
	}
	
	public TouchableController.TouchableComponentState m_TouchComponentState = TouchableController.TouchableComponentState.TouchCancel;

	public TouchableController( object owner ) : base( owner )
	{
		if( !( owner is ITouchable ) )
		{
			// Throws when the owner does not implement ITouchable, so m_DraggableObj is never null
			// afterwards.
			throw new UnityException ("GameObject must implement a TouchableInterface to use a TouchableController.");
		}
		
		m_DraggableObj = owner as ITouchable;
		
		// Swallowing touches keeps handlers further down from receiving this touch.
		m_TouchHandler.m_swallowsTouches = true;
		m_TouchHandler.m_delegate = this;
	}
	
	~TouchableController ()
	{
		m_DraggableObj = null;
	}

	public bool FingerBegin( TouchEvent evt )
	{
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchBegan;
		
		if( m_DraggableObj.OnTouchBegan( evt ) )
		{
			return true;
		}
		
		// A refused begin leaves the state as cancelled; false tells the dispatcher not to track
		// this touch.
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchCancel;
		return false;
	}

	public void FingerMove( TouchEvent evt )
	{
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchMoved;
		m_DraggableObj.OnTouchMoved( evt );
	}

	public void FingerEnd( TouchEvent evt )
	{
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchEnded;
		m_DraggableObj.OnTouchEnded( evt );
	}

	public void FingerCancel( TouchEvent evt )
	{
		m_TouchComponentState = TouchableController.TouchableComponentState.TouchCancel;
		// A cancelled touch reaches the owner as an ended touch; only the recorded state differs.
		m_DraggableObj.OnTouchEnded( evt );
	}
	
	GameObject ITouchHandler.Owner
	{
		get
		{
			return Owner;
		}
	}
}
