using System.Collections.Generic;

/// <summary>
/// Banner whose store link goes through the parents' gate when it is on: the gate gets this banner
/// as its PARAMETER, and StoreView calls LaunchInAppStore once the gate succeeds.
/// </summary>
public class RalvezaAdBannerDataItem : AdBannerDataItem
{
	public override void OnButtonFire()
	{
		if (RalvezaCst.AGE_GATE_ENABLED)
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add(AgeVerificationPopupView.PARAMETER_KEY, this);
			FlowManager.Instance.TriggerAction(RalvezaCst.AGE_GATE_ACTION_KEY, parameters, null);
		}
		else
		{
			LaunchInAppStore();
		}
	}

	public void LaunchInAppStore()
	{
		base.OnButtonFire();
	}
}
