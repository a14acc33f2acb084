using UnityEngine;

/// <summary>
/// One row of a scroll list; m_ToBeDisplayed is what the row shows.
/// </summary>
public class ScrollDataItem : MonoBehaviour
{
	public GameObject m_ToBeDisplayed;
}
