using UnityEngine;

/// <summary>
///   Overloads basic UIButton behaviour in order to add a custom banner too
///   And standardize the way to fire event the AdBannerDatabase stores
/// </summary>
public class AdButton : UIButton
{
	public AdBannerDataItem m_Banner = null;
	
	/// <summary>
	/// Firing is handed to the banner entirely; m_Banner must be assigned.
	/// </summary>
	public override void OnButtonFire()
	{
		m_Banner.OnButtonFire();
	}
}
