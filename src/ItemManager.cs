/*
 * On Start it collects the ItemContainer and ScrollTouchController components below it, observes
 * each one, and keeps the list so it can unregister on destroy. OnNotify then routes each touch
 * state to an overridable hook.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Observes the ItemContainers and ScrollTouchControllers below it and turns their notifications
/// into OnItemTouchBegin, OnItemTouchTap and OnScrollTouchMove.
/// </summary>
public class ItemManager : MonoBehaviour, IObserver
{
	private List<BaseTouchable> m_Touchables = new List<BaseTouchable>();

	protected virtual void Awake()
	{
	}

	protected virtual void Start()
	{
		// Passing true includes inactive children, so slots hidden at Start still report;
		// touchables added after Start are never registered.
		foreach (BaseTouchable touchable in GetComponentsInChildren<BaseTouchable>(true))
		{
			if (touchable is ItemContainer || touchable is ScrollTouchController)
			{
				touchable.RegisterObserver(this);
				m_Touchables.Add(touchable);
			}
		}
	}

	protected virtual void OnDestroy()
	{
		foreach (BaseTouchable touchable in m_Touchables)
		{
			// A destroyed touchable compares equal to null in Unity, so slots removed before this
			// manager are skipped.
			if (touchable != null)
			{
				touchable.UnregisterObserver(this);
			}
		}
		m_Touchables.Clear();
	}

	public virtual void OnNotify(ISubject aSubject, object aArgs)
	{
		// Notifications carrying any other kind of argument are ignored.
		if (!(aArgs is TouchableController.TouchableComponentState))
		{
			return;
		}
		TouchableController.TouchableComponentState state = (TouchableController.TouchableComponentState)aArgs;
		// A slot's TouchCancel and TouchMoved, and any scroll state but TouchMoved, reach no hook.
		if (aSubject is ItemContainer)
		{
			if (state == TouchableController.TouchableComponentState.TouchBegan)
			{
				OnItemTouchBegin((ItemContainer)aSubject);
			}
			else if (state == TouchableController.TouchableComponentState.TouchEnded)
			{
				OnItemTouchTap((ItemContainer)aSubject);
			}
		}
		else if (aSubject is ScrollTouchController && state == TouchableController.TouchableComponentState.TouchMoved)
		{
			OnScrollTouchMove((ScrollTouchController)aSubject);
		}
	}

	protected virtual void OnItemTouchBegin(ItemContainer itemContainer)
	{
	}

	protected virtual void OnItemTouchTap(ItemContainer itemContainer)
	{
	}

	protected virtual void OnScrollTouchMove(ScrollTouchController scrollTouchController)
	{
	}
}
