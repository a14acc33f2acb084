using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Group of touchables, mainly for instantiated slots
/// </summary>
public class TouchableGroup : MonoBehaviour, IObserver, IActivatedInterface
{
	public List<BaseTouchable> baseTouchableList;
	private int _priority;
	private bool _isActive;
	
	#region IActivatedInterface implementation
	public bool IsActive
	{
		get{ return _isActive;}
		set{ _isActive = value;}
	}
	
	public int Priority
	{
		get{ return _priority;}
		set{_priority = value;}
	}
	#endregion
	
	public void Start()
	{
		RegisterBaseTouchableList(0);
	}
	
	public void OnDestroy()
	{
        if (baseTouchableList != null)
        {
            baseTouchableList.Clear();
            baseTouchableList = null;
        }
    }
	
	public void OnNotify(ISubject aSubject, System.Object aArgs)
	{
		// If is an item container
		if (aSubject is ItemContainer)
		{	// If slot is still locked ...
			if ((aSubject as BaseTouchable).IsTouchLocked)
			{	// Set other touchables to deactive
				// Scroll controllers stay active so the list can still scroll while a slot is
				// locked.
				SetActiveExceptScrollTouchController(false);
			}
			else		// Otherwise, container has been unlocked ...
			{	// Re-activate other touchables
				SetActiveExceptScrollTouchController(true);
			}
		}
		else if (aSubject is BaseTouchable)
		{
			if ((aSubject as BaseTouchable).IsTouchLocked)
			{	// Set other touchables to deactive
				SetActive(false);
			}
			else		// Otherwise, container has been unlocked ...
			{	// Re-activate other touchables
				SetActive(true);
			}
		}
	}
	
	#region public methods ISusbject
	
	public void SetActiveExceptScrollTouchController(bool aIsActive)
	{
		foreach(BaseTouchable baseTouchable in baseTouchableList)
		{
			if(baseTouchable is ScrollTouchController)
			{
				// Forced active even when the group is being reactivated or deactivated.
				baseTouchable.m_State = BaseTouchable.BaseTouchableState.isActive; 
				
			}
			else
				baseTouchable.m_State = ( aIsActive == false ) ? BaseTouchable.BaseTouchableState.isDeactive : BaseTouchable.BaseTouchableState.isActive; 
		}
		_isActive = aIsActive;
	}
	
	public void SetActive(bool aIsActive)
	{
		// A null entry here throws, although registration skips nulls.
		foreach(BaseTouchable baseTouchable in baseTouchableList)
		{
			baseTouchable.m_State = ( aIsActive == false ) ? BaseTouchable.BaseTouchableState.isDeactive : BaseTouchable.BaseTouchableState.isActive; 
		}
		_isActive = aIsActive;
	}
	#endregion
	
	#region Private methods
	
	/// <summary>
	/// Register the base tochable list.
	/// </summary>
	/// <param name="priority">Priority.</param>
	private void RegisterBaseTouchableList(int priority)
	{
		_priority = priority;
		foreach(BaseTouchable baseTouchable in baseTouchableList)
		{
			if (baseTouchable != null)
				baseTouchable.RegisterObserver(this);		
		}
	}
	#endregion
}
