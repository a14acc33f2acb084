using System.Collections.Generic;

/// <summary>
/// Button that, when fired, triggers its flow action with its parameters (m_ParameterKeys[i] gets
/// m_ParameterValues[i]); an empty action key only fires the button.
/// </summary>
public class ActionUIButton : UIButton
{
	public string m_ActionKey = string.Empty;
	public string[] m_ParameterKeys = new string[0];
	public string[] m_ParameterValues = new string[0];

	public override void OnButtonFire()
	{
		base.OnButtonFire();

		if (m_ActionKey == string.Empty)
		{
			return;
		}
		Dictionary<string, object> parameters = null;
		if (m_ParameterKeys.Length > 0)
		{
			parameters = new Dictionary<string, object>();
			for (int i = 0; i < m_ParameterKeys.Length; i++)
			{
				parameters[m_ParameterKeys[i]] = m_ParameterValues[i];
			}
		}
		FlowManager.Instance.TriggerAction(m_ActionKey, parameters, null);
	}
}
