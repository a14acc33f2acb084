/*
 * Sets a label's text at start from the MelvaRio feed entry for m_XmlKey, falling back to
 * m_DefaultText when no feed exists or the entry is null or empty.
 */
using UnityEngine;

[AddComponentMenu("Landano/GUI/Text Label - MelvaRio")]
public class MelvaRioXMLText : BoundedText
{
	public string m_DefaultText = string.Empty;
	public string m_XmlKey = string.Empty;

	protected override void Start () 
	{
		base.Start();

		MelvaRioFeed feed = MelvaRioManager.Instance.Feed;
		if(null != feed)
		{
			string text = feed.TextForTitle(m_XmlKey);
			if(!string.IsNullOrEmpty(text))
			{
				UpdateText(text);
			}
			else
			{
				UpdateText(m_DefaultText);
			}
		}
		else
		{
			UpdateText(m_DefaultText);
		}
	}
}
