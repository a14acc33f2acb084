using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Message box view class.
/// This is the standard message box view class used to display informational messages
/// to the end user.
/// It can either display a large message box or a regular message box
/// </summary>
public class MessageBoxView : View {
	public TextMesh m_Title;
	public TextMesh m_Message;
	public GameObject m_SmallBackground;
	public GameObject m_LargeBackground;

	public override void OnViewLoaded(Dictionary<string, object> parameters)
	{
		base.OnViewLoaded(parameters);

		UpdateText(parameters, "MESSAGE", m_Message);		
		UpdateText(parameters, "TITLE", m_Title);
		
		// Only the presence of the LARGE key counts; its value is ignored, even false.
		if (parameters.ContainsKey("LARGE"))
		{
			GameObjectPre4Support.SetActiveRecursivelyPre4(m_SmallBackground, false);
			GameObjectPre4Support.SetActiveRecursivelyPre4(m_LargeBackground, true);
		}
		else
		{
			GameObjectPre4Support.SetActiveRecursivelyPre4(m_SmallBackground, true);
			GameObjectPre4Support.SetActiveRecursivelyPre4(m_LargeBackground, false);
		}
	}
	
	protected void UpdateText(Dictionary<string, object> parameters, string key, TextMesh textMesh) {
		if (parameters.ContainsKey(key) && parameters[key] is string && textMesh!= null) {
			// Turns the two-character sequence backslash-n from parameters into a real line break,
			// e.g. "A\\nB" displays on two lines.
			textMesh.text = ((string)parameters[key]).Replace("\\n", "\n");
		}
	}
}
