using UnityEngine;

/// <summary>
/// Scrolls the rows of its ScrollData vertically, showing only the m_NbItemContainer rows in view
/// (plus the one coming in). The row height is the distance between the first two rows.
/// </summary>
public class ScrollItemController : MonoBehaviour
{
	public int m_NbItemContainer;

	private StoreScrollData m_ScrollData;
	private float m_RowHeight;
	private float m_Offset;

	public StoreScrollData ScrollData
	{
		get
		{
			return m_ScrollData;
		}
		set
		{
			m_ScrollData = value;
			m_Offset = 0f;
			m_RowHeight = 0f;
			if (value.m_ComponentList.Count > 1)
			{
				m_RowHeight = Mathf.Abs(value.m_ComponentList[0].transform.position.y - value.m_ComponentList[1].transform.position.y);
			}
			UpdateVisibleRows();
		}
	}

	/// <summary>
	/// Moves the rows up by delta (down when negative), within the list's length.
	/// </summary>
	public void Scroll(float delta)
	{
		if (m_ScrollData == null)
		{
			return;
		}
		int hiddenRows = Mathf.Max(0, m_ScrollData.m_ComponentList.Count - m_NbItemContainer);
		float offset = Mathf.Clamp(m_Offset + delta, 0f, hiddenRows * m_RowHeight);
		m_ScrollData.transform.position += new Vector3(0f, offset - m_Offset, 0f);
		m_Offset = offset;
		UpdateVisibleRows();
	}

	private void UpdateVisibleRows()
	{
		int first = m_RowHeight > 0f ? Mathf.FloorToInt(m_Offset / m_RowHeight) : 0;
		for (int i = 0; i < m_ScrollData.m_ComponentList.Count; i++)
		{
			ScrollDataItem row = m_ScrollData.m_ComponentList[i];
			if (row.m_ToBeDisplayed != null)
			{
				row.m_ToBeDisplayed.SetActive(i >= first && i <= first + m_NbItemContainer);
			}
		}
	}
}
