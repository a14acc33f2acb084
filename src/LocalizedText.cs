using UnityEngine;

/// <summary>
/// Shows in this object's TextMesh the string LocalizationManager has for m_Key, and shows it again
/// when the language changes.
/// </summary>
public class LocalizedText : MonoBehaviour
{
	public string m_Key = string.Empty;

	private string m_Language;

	private void Start()
	{
		Refresh();
	}

	private void Update()
	{
		if (LocalizationManager.Instance.Language != m_Language)
		{
			Refresh();
		}
	}

	public void SetKey(string key)
	{
		m_Key = key;
		Refresh();
	}

	public void SetTextColor(Color color)
	{
		GetComponent<TextMesh>().renderer.material.color = color;
	}

	private void Refresh()
	{
		m_Language = LocalizationManager.Instance.Language;
		TextMesh textMesh = GetComponent<TextMesh>();
		if (textMesh != null && !string.IsNullOrEmpty(m_Key))
		{
			textMesh.text = LocalizationManager.Instance.GetLocalizedString(m_Key);
		}
	}
}
