/// <summary>
/// One event of a script run by ScriptManager, linked to the event after it.
/// </summary>
public class EventTreeNode
{
	public EventTreeNode m_NextNode;
}
