using UnityEngine;

/// <summary>
/// Shows in this object's TextMesh the string LocalizationManager has for m_Key. A language change
/// reloads the view (SettingsMenu), so the text is set on Start and by SetKey.
/// </summary>
public class LocalizedText : MonoBehaviour
{
	public string m_Key = string.Empty;

	private void Start()
	{
		Refresh();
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
		TextMesh textMesh = GetComponent<TextMesh>();
		if (textMesh != null && !string.IsNullOrEmpty(m_Key))
		{
			textMesh.text = LocalizationManager.Instance.GetLocalizedString(m_Key);
		}
	}
}
