/*
 * Removes the pack named MomDadPack from the store list, and also every feature-only pack when
 * that feature is off, destroying their objects before the base class builds the list.
 */
using UnityEngine;

public class RalvezaStoreScrollData : StoreScrollData
{
	public override void FeedComponentList ()
	{
		for(int i = 0; i < m_PackList.Count; i ++)
		{
			PackController pack = m_PackList[i];
			if(pack.Pack.ProductName.Equals("MomDadPack"))
			{
				// i-- steps back after RemoveAt. For example, removing index 2 moves the next pack
				// into index 2, and the loop checks it on the next pass.
				m_PackList.RemoveAt(i--);
				DestroyImmediate(pack.gameObject);
			}
		}

		if(!RalvezaCst.MELVARIO_FEATURE_ENABLED)
		{
			for(int i = 0; i < m_PackList.Count; i ++)
			{
				PackController pack = m_PackList[i];
				if(pack.Pack.IsMelvaRio)
				{
					m_PackList.RemoveAt(i--);
					DestroyImmediate(pack.gameObject);
				}
			}
		}

		base.FeedComponentList ();
	}
}
