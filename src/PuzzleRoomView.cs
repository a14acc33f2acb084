/*
 * Room-complete view. The next-room button plays a localized voice line and then either moves on
 * if the pack is owned or, once the voice ends, plays a locked line and opens the store. Returning
 * from a successful age check sends a certificate email. Update polls the flag that OnNotify sets.
 */
using UnityEngine;
using System.Collections.Generic;

using TelraTia.Extensions;
using TelraTia;

public class PuzzleRoomView : View
{
	public UIButton m_NextRoomButton;
	public string m_NextRoomPackName;
	public AudioClip[] m_NextRoomLockedAudio;
	public AudioClip[] m_NextRoomUnlockedAudio;

	/// <summary>
	/// Stays -1 until set; it selects the certificate text in SendEmail.
	/// </summary>
	private int m_RoomIndex = -1;
	private bool m_IsWaitingForAudioClipToEnd = false;

	public int RoomIndex
	{
		get
		{
			return m_RoomIndex;
		}
		set
		{
			m_RoomIndex = value;
		}
	}

	#region MonoBehaviour Method
	public void Update()
	{
		// Waits for the unlocked voice line to end before playing the locked line and switching to
		// the store, then clears the flag so this runs once.
		if(m_IsWaitingForAudioClipToEnd && !AudioManager.Instance.IsVOSFXPlaying())
		{
			PlayLocalizedAudio(m_NextRoomLockedAudio);
			
			FlowManager.Instance.TriggerAction("STORE_MENU", null, null);
			MoreAppsManager.Instance.HideMoreAppsButton();
			m_IsWaitingForAudioClipToEnd										= false;		
		}
	}
	#endregion

	#region View Overrides
	public override void GainFocus (Dictionary<string, object> parameters)
	{
		base.GainFocus (parameters);

		// The email is sent only after the age check reports success.
		if (parameters.ValueEquals("FROM", "SHOW_AGE_VERIFICATION_POPUP") && parameters.ValueEquals("ACTION", "SUCCESS"))
		{
			SendEmail();
		}
	}

	public void SendEmail()
	{
		if (SharingManager.Instance.CanSendEmail())
		{

			EmailData emailData												= new EmailData();

			emailData.IsHtml												= true;

			emailData.Subject												= LocalizationManager.Instance.GetLocalizedString("EMAIL_SUBJECT");
			emailData.Body													+= LocalizationManager.Instance.GetLocalizedString("EMAIL_TEXT");

			// Otherwise the key comes from RoomIndex + 1, so room 0 gives EMAIL_CERTIFICATE_1;
			// with the feature on, room 0 and membership, the four-star text is used instead.
			if (RalvezaCst.MELVARIO_FEATURE_ENABLED && m_RoomIndex == 0 && MelvaRioManager.Instance.IsMelvaRioMember)
			{
				emailData.Body												+= LocalizationManager.Instance.GetLocalizedString("EMAIL_CERTIFICATE_4STARS");
			}else{
				emailData.Body												+= LocalizationManager.Instance.GetLocalizedString("EMAIL_CERTIFICATE_" + (RoomIndex + 1));	
			}
			
			emailData.Body													+= "<br>";
			emailData.Body													+= LocalizationManager.Instance.GetLocalizedString("EMAIL_BANNER");
			emailData.Body													+= LocalizationManager.Instance.GetLocalizedString("EMAIL_MORE_LANDANO");

			SharingManager.Instance.SendEmail(emailData);

			SharingManager.Instance.m_SharingResult 						= MailComposerFinished;

			LandanoTelemetryWrapper.LogEvent("PuzzleScene_EmailButton");
		}
		else
		{
			Utils.ShowNativePopup("Can't send email", "You need to have an email account to send emails.", "Ok");
		}
	}

	public void MailComposerFinished(SharingManager.sSharingDelegate result)
	{
		// Only a YES result leaves the scene; the sent event is logged only when the description
		// is also SENT.
		if (result.result == SharingManager.eSharingResult.YES)
		{
			FlowManager.Instance.TriggerAction("QUIT", null, null);

			if(result.description == SharingManager.eSharingDescription.SENT)
			{
				LandanoTelemetryWrapper.LogEvent("EmailSent");
			}
		}
	}
	#endregion
	#region SubjectObserver OverRide
	public override void OnNotify(ISubject aSubject, System.Object aArgs)
	{
		base.OnNotify(aSubject, aArgs);

		// Acts only on a click release of m_NextRoomButton; the cast assumes button notifications
		// carry a TouchReleaseState.
		if((aSubject is UIButton) && ((TouchReleaseState)aArgs == TouchReleaseState.Click) && (((UIButton)aSubject) == m_NextRoomButton))
		{
			PlayLocalizedAudio(m_NextRoomUnlockedAudio);

			if(DownloadableStore.Instance.IsProductUnlocked(m_NextRoomPackName))
			{
				FlowManager.Instance.TriggerAction("NEXT_ROOM", null, null);	
			}
			else
			{
				//We wait for the end of the current audio clip before playing the next room locked audio
				m_IsWaitingForAudioClipToEnd									= true;	
			}
		}
	}

	protected override void OnViewOpened ()
	{
		base.OnViewOpened();

		MoreAppsManager.Instance.ShowMoreAppsButton("InGame");
	}
	#endregion

	#region Private Methods
	/// <summary>
	/// Index 0 is the fallback, then Spanish, French and Portuguese, so each list needs four clips;
	/// the language comes from LocalizationManager here.
	/// </summary>
	private void PlayLocalizedAudio(AudioClip[] localizedAudioList)
	{
		switch (LocalizationManager.Instance.CurrentSystemLanguage)
		{
			case SystemLanguage.Spanish:
			{
				VOManager.Instance.PlayVOSFX(localizedAudioList[1]);
				break;
			}
			case SystemLanguage.French:
			{
				VOManager.Instance.PlayVOSFX(localizedAudioList[2]);
				break;
			}
			case SystemLanguage.Portuguese:
			{
				VOManager.Instance.PlayVOSFX(localizedAudioList[3]);
				break;
			}
			default:
			{
				VOManager.Instance.PlayVOSFX(localizedAudioList[0]);
				break;
			}
		}
	}
	#endregion
}
