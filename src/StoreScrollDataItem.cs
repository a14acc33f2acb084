using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A store row: m_SubItems are its packs, left to right.
/// </summary>
public class StoreScrollDataItem : ScrollDataItem
{
	public List<GameObject> m_SubItems = new List<GameObject>();
}
