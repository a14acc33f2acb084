using UnityEngine;

/// <summary>
/// One finger's touch as handed to the touch handlers: its id and where it is, on screen and in the
/// main camera's world.
/// </summary>
public class TouchEvent
{
	public int FingerId { get; private set; }
	public Vector2 ScreenPosition { get; private set; }
	public Vector3 WorldPosition { get; private set; }

	public TouchEvent(int fingerId, Vector2 screenPosition, Vector3 worldPosition)
	{
		FingerId = fingerId;
		ScreenPosition = screenPosition;
		WorldPosition = worldPosition;
	}
}
