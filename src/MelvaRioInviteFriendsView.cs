/*
 * Handles an invite screen by dispatching on the action name to a Facebook or an email invite.
 * Both paths first trigger DISMISS on the flow. The Facebook path then only logs. The email path
 * builds an HTML email from feed strings, or shows a native popup when email cannot be sent.
 */
using UnityEngine;
using System.Collections.Generic;

public class MelvaRioInviteFriendsView : MelvaRioView {

	protected override void Start ()
	{
		base.Start();
	}
	
	public override void OnNotify ( ISubject aSubject, System.Object aArgs )
	{
	}
	
	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);
	}

	public override void HandleAction (string action, Dictionary<string, object> parameters)
	{
		base.HandleAction (action, parameters);
		
		// Unlike the congratulations view, this dispatch reads the action argument itself.
		if( action.Equals( "DO_FACEBOOK_INVITE" ) )
		{
			this.DoFacebookInvite();
		}
		else if( action.Equals ( "DO_EMAIL_INVITE" ) )
		{
			this.DoEmailInvite();
		}
	}
	
	void DoFacebookInvite()
	{
		Debug.Log("Invite view: facebook invite");
		FlowManager.Instance.TriggerAction( "DISMISS", null, null );		
	}
	
	void DoEmailInvite()
	{
		FlowManager.Instance.TriggerAction( "DISMISS", null, null );
		// Falls back to the popup when no sharing manager exists or email is unavailable.
		if( SharingManager.Instance != null && SharingManager.Instance.CanSendEmail() )
		{
			EmailData emailData = new EmailData();
			emailData.IsHtml = true;
			emailData.Subject = m_Feed.TextForTitle( "melvario_email_invite_subject" );
			emailData.Body = m_Feed.TextForTitle( "melvario_email_invite_body" );
			// Pipe markers become HTML tags, and the bare "|" replacement must come last. For
			// example, "|b|Hi|/b|" becomes "<b|Hi|/b|", then "<b|Hi</b|", then "<b>Hi</b>".
			emailData.Body = emailData.Body.Replace("|a", "<a" );
			emailData.Body = emailData.Body.Replace("|/a", "</a" );
			emailData.Body = emailData.Body.Replace("|b", "<b" );
			emailData.Body = emailData.Body.Replace("|/b", "</b" );
			emailData.Body = emailData.Body.Replace("|h", "<h" );
			emailData.Body = emailData.Body.Replace("|/h", "</h" );
			emailData.Body = emailData.Body.Replace("|", ">" );

			Debug.Log( emailData.Body );
			
			SharingManager.Instance.SendEmail( emailData );
		}
		else
		{
			Utils.ShowNativePopup( m_Feed.TextForTitle( "MELVARIO_EMAIL_FAIL_TITLE" ), 
			                       m_Feed.TextForTitle( "MELVARIO_EMAIL_SHARE_FAIL_BODY" ), 
			                       m_Feed.TextForTitle( "MELVARIO_OK_BUTTON" ), 
			                       null, null );
		}
	}
}
