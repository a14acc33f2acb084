using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The touch registration of one touch component. Registered handlers get the engine's touches each
/// frame: a touch that begins over the owner's collider (world bounds in x and y through the main
/// camera) is offered to them by Priority, highest first, then nearest the camera (smallest z); a
/// handler that claims it and swallows touches stops it from reaching the ones after it.
/// </summary>
public class TouchHandler
{
	public enum Priority
	{
		Lowest,
		Normal,
		Highest
	}

	public ITouchHandler m_delegate;
	public bool m_swallowsTouches;

	private Priority m_Priority;

	private static List<TouchHandler> s_Handlers = new List<TouchHandler>();
	private static Dictionary<int, List<TouchHandler>> s_Claims = new Dictionary<int, List<TouchHandler>>();
	private static Dispatcher s_Dispatcher;

	public void Register(Priority priority)
	{
		m_Priority = priority;
		if (!s_Handlers.Contains(this))
		{
			s_Handlers.Add(this);
		}
		if (s_Dispatcher == null)
		{
			GameObject go = new GameObject("TouchHandler");
			Object.DontDestroyOnLoad(go);
			s_Dispatcher = go.AddComponent<Dispatcher>();
		}
	}

	public void Unregister()
	{
		s_Handlers.Remove(this);
	}

	/// <summary>
	/// True when the object is active and its enabled collider's world bounds hold the point in x and y.
	/// </summary>
	public static bool HitTest(GameObject go, Vector3 point)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}
		Collider collider = go.GetComponent<Collider>();
		if (collider == null || !collider.enabled)
		{
			return false;
		}
		Bounds bounds = collider.bounds;
		return point.x >= bounds.min.x && point.x <= bounds.max.x && point.y >= bounds.min.y && point.y <= bounds.max.y;
	}

	private static void DispatchTouches()
	{
		Camera camera = Camera.main;
		if (camera == null)
		{
			return;
		}
		foreach (Touch touch in Input.touches)
		{
			Vector3 world = camera.ScreenToWorldPoint(new Vector3(touch.position.x, touch.position.y, 0f));
			TouchEvent evt = new TouchEvent(touch.fingerId, world);
			if (touch.phase == TouchPhase.Began)
			{
				Begin(evt);
				continue;
			}

			List<TouchHandler> claims;
			if (touch.phase == TouchPhase.Stationary || !s_Claims.TryGetValue(touch.fingerId, out claims))
			{
				continue;
			}
			if (touch.phase != TouchPhase.Moved)
			{
				s_Claims.Remove(touch.fingerId);
			}
			foreach (TouchHandler handler in claims)
			{
				if (!s_Handlers.Contains(handler))
				{
					continue;
				}
				if (touch.phase == TouchPhase.Moved)
				{
					handler.m_delegate.FingerMove(evt);
				}
				else if (touch.phase == TouchPhase.Ended)
				{
					handler.m_delegate.FingerEnd(evt);
				}
				else
				{
					handler.m_delegate.FingerCancel(evt);
				}
			}
		}
	}

	private static void Begin(TouchEvent evt)
	{
		List<TouchHandler> claims = new List<TouchHandler>();
		s_Claims[evt.FingerId] = claims;

		List<TouchHandler> hits = s_Handlers
			.Where(h => h.m_delegate != null && HitTest(h.m_delegate.Owner, evt.WorldPosition))
			.OrderByDescending(h => h.m_Priority)
			.ThenBy(h => h.m_delegate.Owner.GetComponent<Collider>().bounds.center.z)
			.ToList();
		foreach (TouchHandler handler in hits)
		{
			if (s_Handlers.Contains(handler) && handler.m_delegate.FingerBegin(evt))
			{
				claims.Add(handler);
				if (handler.m_swallowsTouches)
				{
					break;
				}
			}
		}
	}

	private class Dispatcher : MonoBehaviour
	{
		private void Update()
		{
			DispatchTouches();
		}
	}
}
