/*
 * A slide-to-confirm purchase popup. OnViewLoaded takes the PackController passed under "Pack" and
 * caches its product name, which is built into every telemetry event name. A slider notification
 * either completes the purchase through Success or logs an incomplete slide. The close button logs
 * a cancel and flags the slider as closing.
 */
using UnityEngine;
using System.Collections.Generic;
	
public class PurchaseVerificationSliderView : View
{
	public Slider			m_Slider;
	public UIButton			m_CloseButton;
	private PackController	m_Pack = null;
	private string			m_PackName = string.Empty;

	public static string	PACK_PARAM_KEY = "Pack";

	protected override void OnDestroy()
	{
		base.OnDestroy();
		
		StopAllCoroutines();
	}

	public override void OnViewLoaded( Dictionary<string, object> parameters )
	{
		base.OnViewLoaded( parameters );

		if( parameters.ContainsKey( PACK_PARAM_KEY ) )
		{
			// Success later calls m_Pack directly, so a pack must be supplied before the slider
			// can unlock.
			m_Pack = (PackController)parameters[PACK_PARAM_KEY];
			m_PackName = m_Pack.Pack.ProductName;
		}
	}

	public override void OnNotify ( ISubject subject, object args )
	{
		base.OnNotify ( subject, args );

		Slider slider = subject as Slider;

		// Notifications from other subjects skip this block, because the as-cast gives null.
		if ( slider == m_Slider )
		{
			if ( slider.IsUnlocked )
			{
				Success();
			}
			else
			{
				LandanoTelemetryWrapper.LogEvent( "StoreScreen_" + m_PackName + "_SliderPopup_SlideUncomplete" );
			}
		}

		ActionUIButton actionUIButton = subject as ActionUIButton;
		if ( actionUIButton == m_CloseButton )
		{
			LandanoTelemetryWrapper.LogEvent( "StoreScreen_" + m_PackName + "_SliderPopup_Cancel" );
			m_Slider.m_IsClosing = true;
		}
	}

	private void Success()
	{
		LandanoTelemetryWrapper.LogEvent( "StoreScreen_" + m_PackName + "_SliderPopup_Success" );
		
		// When purchases are restricted, no purchase starts and PURCHASE_INITIATED is not sent.
		if( !InAppStore.Instance.IsPurchaseRestricted() )
		{
			DownloadableStore.Instance.BuyProduct( m_PackName );
			m_Pack.NotifyObservers( PackController.eSubjectNotifications.PURCHASE_INITIATED );
		}
		
		// "BUY" is triggered whether or not a purchase was started.
		FlowManager.Instance.TriggerAction( "BUY" );
	}
}
