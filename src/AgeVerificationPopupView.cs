/*
 * Shows a random sequence of numpad digits as localized words and asks the user to press the same
 * digits, then reports the result through the flow manager. OnViewLoaded stores optional telemetry
 * event names and a caller value. Start builds the first code and subscribes to the numpad.
 * OnNotify appends each released digit. Once the entry is as long as the code, the numpad is
 * locked and a delayed Success or Fail coroutine runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using TelraTia.Extensions;

public class AgeVerificationPopupView : View
{
	public const string FLURRY_EVENT_SUCCESS_KEY = "FLURRY_EVENT_SUCCESS";
	public const string FLURRY_EVENT_CANCELED_KEY = "FLURRY_EVENT_CANCELED";
	public const string FLURRY_EVENT_FAILED_KEY = "FLURRY_EVENT_FAILED";
	public const string FLURRY_EVENT_VIEW_KEY = "FLURRY_EVENT_VIEW";
	public const string PARAMETER_KEY = "PARAMETER";

	private const float DELAY = 0.5f;

	public UIButton[] m_NumPadBtns;
	public TextMesh m_InputText;
	public TextMesh m_CodeText;
	public UIButton	m_CloseButton;

	private object m_Parameter;
	private string m_FlurryEventSuccess;
	private string m_FlurryEventCanceled;
	private string m_FlurryEventFailed;
	private string m_FlurryEventView;

	public int m_InputLength = 3;
	/// <summary>
	/// Expected entry: digits separated by single spaces, for example "4 7 2". It is compared
	/// character for character with m_InputText.
	/// </summary>
	private string m_Code = string.Empty;

	protected override void Start ()
	{
		base.Start ();

		Reset ();

		foreach(UIButton btn in m_NumPadBtns)
		{
			btn.RegisterObserver (this);
		}
	}

	protected override void OnDestroy ()
	{
		foreach(UIButton btn in m_NumPadBtns)
		{
			if(btn != null)
			{
				btn.UnregisterObserver (this);
			}
		}

		base.OnDestroy ();
	}

	/// <summary>
	/// The dictionary must not be null. Values are read with as string, so a missing or non-string
	/// event name stays null, and the success, canceled and failed logs are then skipped. The view
	/// event is logged straight away on load.
	/// </summary>
	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);

		if(parameters.ContainsKey(FLURRY_EVENT_SUCCESS_KEY))
		{
			m_FlurryEventSuccess = parameters[FLURRY_EVENT_SUCCESS_KEY] as string;
		}
		if(parameters.ContainsKey(FLURRY_EVENT_CANCELED_KEY))
		{
			m_FlurryEventCanceled = parameters[FLURRY_EVENT_CANCELED_KEY] as string;
		}
		if(parameters.ContainsKey(FLURRY_EVENT_FAILED_KEY))
		{
			m_FlurryEventFailed = parameters[FLURRY_EVENT_FAILED_KEY] as string;
		}
		if(parameters.ContainsKey(FLURRY_EVENT_VIEW_KEY))
		{
			m_FlurryEventView = parameters[FLURRY_EVENT_VIEW_KEY] as string;
			LandanoTelemetryWrapper.LogEvent(m_FlurryEventView);
		}

		if(parameters.ContainsKey(PARAMETER_KEY))
		{
			m_Parameter = parameters[PARAMETER_KEY];
		}
	}

	protected virtual void SetNumPadEnabled(bool isEnabled)
	{
		foreach(UIButton btn in m_NumPadBtns)
		{
			btn.SetEnabled (isEnabled);
		}
	}

	protected virtual void Reset()
	{
		SetNumPadEnabled (true);
		m_InputText.text = string.Empty;
		m_CodeText.text = string.Empty;
		m_Code = string.Empty;
		// With m_InputLength 3 and picked IDs 4, 7 and 2, m_Code becomes "4 7 2" and m_CodeText
		// shows the localized NUMBER_4, NUMBER_7 and NUMBER_2 strings joined by ", ". Each pick is
		// independent, so digits can repeat.
		for(int i = 0; i < m_InputLength; i++)
		{
			int index = UnityEngine.Random.Range(0, m_NumPadBtns.Length);
			int value = m_NumPadBtns[index].m_UIButtonID;
			m_CodeText.text += LocalizationManager.Instance.GetLocalizedString("NUMBER_" + value.ToString());
			m_Code += value;

			if(i != m_InputLength - 1)
			{
				m_Code += " ";
				m_CodeText.text += ", ";
			}
		}
	}
	
	private IEnumerator Fail()
	{
		if(!string.IsNullOrEmpty(m_FlurryEventFailed))
		{
			LandanoTelemetryWrapper.LogEvent(m_FlurryEventFailed);
		}

		yield return new WaitForSeconds(DELAY);
		
		// Reset picks a fresh code and re-enables the numpad that OnNotify locked. The retry
		// message is written afterwards so Reset does not clear it.
		Reset ();
		
		m_InputText.text = LocalizationManager.Instance.GetLocalizedString("IAP_POPUP_TRYAGAIN");
	}
	
	private IEnumerator Success()
	{
		if(!string.IsNullOrEmpty(m_FlurryEventSuccess))
		{
			LandanoTelemetryWrapper.LogEvent(m_FlurryEventSuccess);
		}

		yield return new WaitForSeconds(DELAY);

		// The caller's value goes back unchanged under PARAMETER_KEY, or null if none was given.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add(PARAMETER_KEY, m_Parameter);
		FlowManager.Instance.TriggerAction ("SUCCESS", param);
	}

	public override void OnNotify (ISubject aSubject, object aArgs)
	{
		base.OnNotify (aSubject, aArgs);

		// The close button only logs the canceled event here.
		if (m_CloseButton.IsFired(aSubject, aArgs))
		{
			if (!string.IsNullOrEmpty(m_FlurryEventCanceled))
				LandanoTelemetryWrapper.LogEvent(m_FlurryEventCanceled);
		}	
		else if(aSubject is UIButton && (int)aArgs == (int)UIButton.eSubjectNotifications.ON_RELEASE)
		{
			// Text longer than the code, such as a retry message left by Fail, is cleared before
			// the new digit is added.
			if(m_InputText.text.Length > m_Code.Length)
			{
				m_InputText.text = string.Empty;
			}
			if(m_InputText.text.Length > 0)
			{
				m_InputText.text += " ";
			}
			m_InputText.text += (aSubject as UIButton).m_UIButtonID;

			// For code "4 7 2", the third press makes the entry "4 7 2", length 5, which triggers
			// the check. Locking the numpad stops further presses while the coroutine waits.
			if(m_InputText.text.Length == m_Code.Length)
			{
				SetNumPadEnabled(false);

				if(m_InputText.text == m_Code)
				{
					this.StartStoppableCoroutine(Success());
				}
				else
				{
					this.StartStoppableCoroutine(Fail());
				}
			}
		}	
	}
}
