using UnityEngine;
using System.Text;

/// <summary>
/// Text label whose text is wrapped at word boundaries to m_MaxCharactersPerLine characters a line
/// (0 keeps it as given).
/// </summary>
public class BoundedText : MonoBehaviour
{
	public int m_MaxCharactersPerLine = 0;

	protected TextMesh m_TextMesh;

	protected virtual void Start()
	{
		m_TextMesh = GetComponent<TextMesh>();
	}

	public void UpdateText(string text)
	{
		if (m_MaxCharactersPerLine > 0)
		{
			StringBuilder wrapped = new StringBuilder();
			int lineLength = 0;
			foreach (string word in text.Split(' '))
			{
				if (lineLength > 0 && lineLength + 1 + word.Length > m_MaxCharactersPerLine)
				{
					wrapped.Append('\n');
					lineLength = 0;
				}
				else if (lineLength > 0)
				{
					wrapped.Append(' ');
					lineLength++;
				}
				wrapped.Append(word);
				lineLength += word.Length;
			}
			text = wrapped.ToString();
		}
		m_TextMesh.text = text;
	}
}
