using UnityEngine;

/// <summary>
/// launches an AGE GATE for the parent to click using his adult instuitions
/// </summary>
public class MailUIButton : UIButton 
{
	protected override void Start() 
	{
		base.Start();
	}
	
	public override void OnButtonFire() {
		base.OnButtonFire();
		
		LaunchAgeGate();
	}

	/// <summary>
	/// Fires the age verification popup instead of acting directly, so an adult must pass the gate
	/// first.
	/// </summary>
	private void LaunchAgeGate()
	{
		FlowManager.Instance.TriggerAction("GO_TO_AGE_VERIFICATION_POPUP", null, null);
	}
}
