/// <summary>
/// An object driven by a touch component; returning false from OnTouchBegan refuses the touch.
/// </summary>
public interface ITouchable
{
	bool OnTouchBegan(TouchEvent evt);
	void OnTouchMoved(TouchEvent evt);
	void OnTouchEnded(TouchEvent evt);
}
