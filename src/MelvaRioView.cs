using System.Collections.Generic;

/// <summary>
/// A view of the club flow: it reads the club's feed and handles every action of the flow
/// (HandleAction) before the flow acts on it. "JOIN" logs the member in, "EXIT" leaves the club.
/// </summary>
public class MelvaRioView : View
{
	protected MelvaRioFeed m_Feed;

	protected override void Start()
	{
		base.Start();
		m_Feed = MelvaRioManager.Instance.Feed;
	}

	public override bool OnTriggerAction(string action, Dictionary<string, object> parameters)
	{
		HandleAction(action, parameters);
		return true;
	}

	public virtual void HandleAction(string action, Dictionary<string, object> parameters)
	{
		if (action == "JOIN")
		{
			MelvaRioManager.Instance.FacebookLogin();
		}
		else if (action == "EXIT")
		{
			MelvaRioManager.Instance.CloseMelvaRio();
		}
	}
}
