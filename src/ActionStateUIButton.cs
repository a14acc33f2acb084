using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// This UI button sends a trigger action to the FLow Manager based on its MenuState
/// </summary>
public class ActionStateUIButton : UIButton 
{
	public enum MenuItemState { unlocked, locked };

	public MenuItemState MenuState;
	
	public string m_ActionKey = string.Empty;
	public string m_Product = string.Empty;

	public override void OnButtonFire()
	{
		base.OnButtonFire();
		
		// An empty action key makes the button do nothing beyond the base behaviour.
		if (m_ActionKey != string.Empty) 
		{
			// A locked item with a product opens the store for that product instead of its action;
			// a locked item without a product still fires its action.
			if (MenuState == MenuItemState.locked && m_Product != string.Empty) 
			{
				Dictionary<string, object> parameters = new Dictionary<string, object>();
				parameters.Add("Product", m_Product);
				
				FlowManager.Instance.TriggerAction("STORE_MENU", parameters, null);
			} else {
				FlowManager.Instance.TriggerAction(m_ActionKey, null, null);
			}
		}
	}
}
