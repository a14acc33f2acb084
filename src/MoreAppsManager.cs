using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides the cross-promotion button, built once from its prefab and kept under this
/// manager across scenes. Created with its own object on first use.
/// </summary>
public class MoreAppsManager : MonoBehaviour
{
	private const float HIDE_TIME = 0.25f;

	private static MoreAppsManager m_Instance;

	private string m_ButtonPrefabPath;
	private GameObject m_Button;
	private Vector3 m_ButtonScale;

	public static MoreAppsManager Instance
	{
		get
		{
			if (m_Instance == null)
			{
				GameObject managerObject = new GameObject(typeof(MoreAppsManager).Name);
				DontDestroyOnLoad(managerObject);
				m_Instance = managerObject.AddComponent<MoreAppsManager>();
			}
			return m_Instance;
		}
	}

	/// <summary>
	/// The default config file (the apps to promote, an asset of the Android package) is not read.
	/// </summary>
	public void Initialize(string buttonPrefabPath, string defaultConfigFile)
	{
		m_ButtonPrefabPath = buttonPrefabPath;
	}

	/// <summary>
	/// The location ("MainMenu", "InGame") does not change the button.
	/// </summary>
	public void ShowMoreAppsButton(string location)
	{
		StopCoroutine("HideButton");
		if (m_Button == null)
		{
			Object prefab = Resources.Load(m_ButtonPrefabPath);
			if (prefab == null)
			{
				return;
			}
			m_Button = Instantiate(prefab) as GameObject;
			m_Button.transform.parent = transform;
			m_ButtonScale = m_Button.transform.localScale;
		}
		m_Button.transform.localScale = m_ButtonScale;
		m_Button.SetActive(true);
	}

	/// <summary>
	/// The button shrinks away.
	/// </summary>
	public void HideMoreAppsButton()
	{
		if (m_Button != null && m_Button.activeSelf)
		{
			StopCoroutine("HideButton");
			StartCoroutine("HideButton");
		}
	}

	public void HideMoreAppsButtonImmediately()
	{
		StopCoroutine("HideButton");
		if (m_Button != null)
		{
			m_Button.SetActive(false);
		}
	}

	private IEnumerator HideButton()
	{
		for (float time = 0f; time < HIDE_TIME; time += Time.deltaTime)
		{
			m_Button.transform.localScale = m_ButtonScale * (1f - time / HIDE_TIME);
			yield return null;
		}
		m_Button.SetActive(false);
	}
}
