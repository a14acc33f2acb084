using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Confirmation Dialog view class
/// This class is used as a general view for any simple confirmation dialog
/// </summary>
public class ConfirmationDialogView : View {	
	public TextMesh m_Title;		
	public TextMesh m_Message;
	public TextMesh m_YesButton;
	public TextMesh m_NoButton;
	
	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);
		
		UpdateText(parameters, "MESSAGE", m_Message);		
		UpdateText(parameters, "TITLE", m_Title);		
		UpdateText(parameters, "YES_BUTTON", m_YesButton);
		UpdateText(parameters, "NO_BUTTON", m_NoButton);
	}
	
	protected void UpdateText(Dictionary<string, object> parameters, string key, TextMesh textMesh) 
	{
		// Text is only replaced for a present string value and an assigned mesh, so missing keys
		// keep the prefab's text.
		if (parameters.ContainsKey(key) && parameters[key] is string && textMesh!= null) 
		{
			textMesh.text = (string) parameters[key];
		}
	}
}
