using UnityEngine;

/// <summary>
/// Receives the touches TouchHandler dispatches; FingerBegin returns true to claim the touch, and
/// only a claimed touch gets the later calls.
/// </summary>
public interface ITouchHandler
{
	GameObject Owner { get; }
	bool FingerBegin(TouchEvent evt);
	void FingerMove(TouchEvent evt);
	void FingerEnd(TouchEvent evt);
	void FingerCancel(TouchEvent evt);
}
