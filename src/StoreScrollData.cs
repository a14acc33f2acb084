using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The packs of one store layout and the rows (ScrollDataItems below this object, top to bottom)
/// that show them.
/// </summary>
public class StoreScrollData : MonoBehaviour
{
	public List<PackController> m_PackList = new List<PackController>();
	public List<ScrollDataItem> m_ComponentList = new List<ScrollDataItem>();

	/// <summary>
	/// Collects the rows, dropping from each store row the packs destroyed since the scene was built.
	/// </summary>
	public virtual void FeedComponentList()
	{
		m_ComponentList = new List<ScrollDataItem>(GetComponentsInChildren<ScrollDataItem>(true));
		foreach (ScrollDataItem item in m_ComponentList)
		{
			StoreScrollDataItem storeItem = item as StoreScrollDataItem;
			if (storeItem != null)
			{
				storeItem.m_SubItems.RemoveAll(subItem => subItem == null);
			}
		}
	}
}
