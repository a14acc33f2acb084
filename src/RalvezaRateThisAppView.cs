/*
 * Custom rate-this-app dialog. Rate goes through the age-verification popup when that gate is
 * enabled, and rates straight away otherwise. GainFocus finishes the rating when the popup returns
 * SUCCESS. Every choice tells the rating manager and closes the view with CLOSE.
 */
using UnityEngine;
using System.Collections.Generic;
using TelraTia.Extensions;

public class RalvezaRateThisAppView : View
{
	protected enum eButtonIds
	{
		RATE,
		RATE_LATER,
		NEVER_RATE
	}

	private const string EXIT_ACTION_KEY = "CLOSE";

	protected bool 	m_IsRating = false;
	
	/**
	 * RATE THIS APP ERROR FIX : User is expecting to come back to the app while the view is still between Closing and Open states.
	 * 
	 * This fix calls OnApplicationPause(false) but force CloseView() call if the view is still opened.
	 */
	void OnApplicationPause(bool isPausing)
	{
		// m_IsRating is set only by RateBtnClicked. On returning to the app it is cleared and the
		// view is closed once more.
		if(!isPausing && m_IsRating)
		{
			m_IsRating = false;

			CloseView();
		}
	}

	public override void OnNotify (ISubject aSubject, object aArgs)
	{
		if(aSubject is UIButton && (int)aArgs == (int)UIButton.eSubjectNotifications.ON_RELEASE)
		{
			// Button IDs map to the enum by value: 0 rate, 1 later, 2 never. Other IDs do nothing.
			switch((eButtonIds)((aSubject as UIButton).m_UIButtonID))
			{
			case eButtonIds.RATE:
				LaunchAgeGate();
				break;

			case eButtonIds.RATE_LATER:
				RateLaterBtnClicked();
				break;

			case eButtonIds.NEVER_RATE:
				NeverRateBtnClicked();
				break;
			}
		}
	}

	public override void GainFocus (Dictionary<string, object> parameters)
	{
		base.GainFocus (parameters);

		// Only a return from the age popup with ACTION SUCCESS counts. Any other return leaves the
		// dialog open.
		if (RalvezaCst.AGE_GATE_ENABLED && parameters.ValueEquals("FROM","SHOW_AGE_VERIFICATION_POPUP") && parameters.ValueEquals("ACTION","SUCCESS"))
		{
			RateBtnClicked ();
		}
	}

	protected virtual void RateBtnClicked()
	{
		// The flag is set before leaving the app so OnApplicationPause can close the view when the
		// user comes back.
		m_IsRating = true;
		RateThisAppManager.Instance.RateBtnClickedOnCustomWindow();
		LandanoTelemetryWrapper.LogEvent("RATE_APP_POPUP_RATE_BUTTON");
		CloseView();
	}
	
	protected virtual void RateLaterBtnClicked()
	{
		RateThisAppManager.Instance.RateLaterBtnClickedOnCustomWindow ();
		CloseView();
	}
	
	protected virtual void NeverRateBtnClicked()
	{
		RateThisAppManager.Instance.NeverRateBtnClickedOnCustomWindow ();
		CloseView();
	}

	protected void CloseView()
	{
		FlowManager.Instance.TriggerAction(EXIT_ACTION_KEY);
	}

	protected void LaunchAgeGate()
	{
		if(RalvezaCst.AGE_GATE_ENABLED)
		{
			FlowManager.Instance.TriggerAction("GO_TO_AGE_VERIFICATION_POPUP");
		}
		else
		{
			RateBtnClicked();
		}
	}
}
