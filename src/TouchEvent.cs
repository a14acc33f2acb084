using UnityEngine;

/// <summary>
/// One finger's touch as handed to the touch handlers: its id and where it is in the main camera's
/// world.
/// </summary>
public class TouchEvent
{
	public int FingerId { get; private set; }
	public Vector3 WorldPosition { get; private set; }

	public TouchEvent(int fingerId, Vector3 worldPosition)
	{
		FingerId = fingerId;
		WorldPosition = worldPosition;
	}
}
