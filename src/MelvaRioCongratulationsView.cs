/*
 * Runs the Facebook share flow for the congratulations screen by observing MelvaRioManager. A
 * DO_FACEBOOK_SHARE action either shows the share dialog at once or asks for publish permission.
 * When permission is requested, the dialog appears only after the manager later notifies
 * "CanPublishReceived". A "ShareSucceeded" notification swaps the text to a thank-you message and
 * hides the share button. Registration in Start is paired with unregistration in OnDestroy.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using TelraTia.Extensions;

public class MelvaRioCongratulationsView : MelvaRioView
{
	private const string SHARE_TEXT_THANKS_FOR_SHARING = "CONGRATULATIONS_SHARE_THANKS_TEXT";
	
	public TextMesh m_ShareText;
	public GameObject m_FacebookShareButton;

	protected override void Start ()
	{
		base.Start();	
		// Paired with UnregisterObserver in OnDestroy, so the manager stops notifying this view
		// once it is destroyed.
		MelvaRioManager.Instance.RegisterObserver(this);
	}
	
	public override void OnNotify( ISubject aSubject, System.Object aArgs )
	{
		if( aSubject is MelvaRioManager && aArgs.ToString() == "CanPublishReceived" )
		{
			this.ShowShareDialog();
		}
		
		if( aSubject is MelvaRioManager && aArgs.ToString() == "ShareSucceeded" )
		{
			this.SetShareDoneState( SHARE_TEXT_THANKS_FOR_SHARING );
		}
		
	}
	
	public override void OnViewLoaded (Dictionary<string, object> parameters)
	{
		base.OnViewLoaded (parameters);
	}
	
	public override void HandleAction (string action, Dictionary<string, object> parameters)
	{
		base.HandleAction (action, parameters);

		// The ACTION entry of parameters decides here, not the action argument. Null parameters
		// skip the share.
		if( parameters != null && parameters.ValueEquals( "ACTION",  "DO_FACEBOOK_SHARE" ) )
		{
			this.DoFacebookShare();
		}
	}
	
	protected override void OnDestroy ()
	{
		MelvaRioManager.Instance.UnregisterObserver(this);
		base.OnDestroy ();
	}

	void DoFacebookShare()
	{
		if( MelvaRioManager.Instance.IsPublishPermissionGranted() )
		{
			this.ShowShareDialog();
		}
		else
		{
			MelvaRioManager.Instance.RequestNewPublishPermissions();
		}
	}
	
	void ShowShareDialog()
	{
		MelvaRioManager.Instance.ShowShareDialog();
	}	
	
	void SetShareDoneState( string shareTextConst )
	{
		// The text comes from the feed by key, and the button is hidden so the finished share
		// cannot be started again.
		m_ShareText.text = m_Feed.TextForTitle( shareTextConst );
		GameObjectPre4Support.SetActivePre4( m_FacebookShareButton, false );
	}
	
}
