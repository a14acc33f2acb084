using UnityEngine;

public class MelvaRioAboutView : MelvaRioView 
{
	/// <summary>
	/// Event name sent to Flurry each time this view starts.
	/// </summary>
	private readonly string FLURRY_MELVARIO_ABOUT_VIEW = "MELVARIO_ABOUT_VIEW";

	// Use this for initialization
	protected override void Start ()
	{
		base.Start();
		// Log Flurry telemetry event for the MelvaRio about view
		LandanoTelemetryWrapper.LogEvent(FLURRY_MELVARIO_ABOUT_VIEW, null);
	}
}
