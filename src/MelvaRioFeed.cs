using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

/// <summary>
/// The club's texts: reads the feed at FeedUrl (items of a title and a text) and serves each text by its title.
/// </summary>
public class MelvaRioFeed : MonoBehaviour
{
	private Dictionary<string, string> m_Texts = new Dictionary<string, string>();

	/// <summary>
	/// Feed url, set right after the feed is created; it is read on Start.
	/// </summary>
	public string FeedUrl { get; set; }

	private void Start()
	{
		StartCoroutine(LoadFeed());
	}

	/// <summary>
	/// A feed that cannot be read closes the club with FEED_ERROR.
	/// </summary>
	private IEnumerator LoadFeed()
	{
		WWW www = new WWW(FeedUrl);

		yield return www;

		if (!string.IsNullOrEmpty(www.error))
		{
			Debug.Log("MelvaRioFeed: " + FeedUrl + ": " + www.error);
			if (MelvaRioManager.Instance.IsMelvaRioOpen)
			{
				MelvaRioManager.Instance.CloseMelvaRio(MelvaRioManager.eErrors.FEED_ERROR);
			}
			yield break;
		}

		XmlDocument document = new XmlDocument();
		document.LoadXml(www.text);
		foreach (XmlElement item in document.GetElementsByTagName("item"))
		{
			m_Texts[item["title"].InnerText] = item["text"].InnerText;
		}
	}

	/// <summary>
	/// The text with this title, or null when the feed has none (yet).
	/// </summary>
	public string TextForTitle(string title)
	{
		string text;
		m_Texts.TryGetValue(title, out text);
		return text;
	}

	/// <summary>
	/// Stops a pending read and forgets the texts, as the club closes.
	/// </summary>
	public void CleanupFeed()
	{
		StopAllCoroutines();
		m_Texts.Clear();
	}
}
