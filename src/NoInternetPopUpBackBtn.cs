/*
 * A button that triggers the "PUSH_STORE_MENU" flow action when fired.
 */
using UnityEngine;

public class NoInternetPopUpBackBtn : UIButton
{	
	public NoInternetPopUpBackBtn()
	{
		
	}
	
	public override void OnButtonFire()
	{
		FlowManager.Instance.TriggerAction("PUSH_STORE_MENU");
	}
}	
