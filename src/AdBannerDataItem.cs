using UnityEngine;

/// <summary>
/// An ad banner's data: firing its button opens m_Url.
/// </summary>
public class AdBannerDataItem : MonoBehaviour
{
	public string m_Url = string.Empty;

	public virtual void OnButtonFire()
	{
		Utils.OpenUrl(m_Url);
	}
}
