/// <summary>
/// Hands its ITouchable owner every touch that begins on the owner's collider, and swallows it.
/// </summary>
public class TouchableComponent : TouchableController
{
	public TouchableComponent(object owner) : base(owner)
	{
	}
}
