/*
 * Adds purchase checks to a store pack. The caption says "remove all ads" only while ads are
 * actually showing and the device is online. Buying is blocked when restricted or offline, and
 * joining is blocked while the flow is busy.
 */
using UnityEngine;
using TelraTia.Extensions;

public class RalvezaPackController : PackController
{
	public LocalizedText m_LotsMoreText;

	protected override void Start ()
	{
		base.Start ();
	}

	protected void OnEnable()
	{
		UpdateLotsMoreText ();
	}

	public override void OnNotify (ISubject subject, object args)
	{
		if (subject is DownloadableStore)
		{
			// Args from the store are cast to a transaction. A completed purchase switches the
			// caption before the base class handles the same notice.
			if(((DownloadableStore.sTransaction)args).result == DownloadableStore.States.Purchase_Completed)
			{
				UpdateLotsMoreText(true);
			}
		}

		base.OnNotify (subject, args);
	}

	public void UpdateLotsMoreText(bool hasPurchasedProduct = false)
	{
		if(m_LotsMoreText != null)
		{
			// Shows AND_LOTS_MORE when interstitials are off or suspended, a product was just
			// bought, or there is no connection. Otherwise it shows REMOVE_ALL_ADS.
			if(!ChartboostPlugin.Instance.AreInterstitialsEnabled() || ChartboostPlugin.Instance.AreInterstitialsSuspended() || hasPurchasedProduct || !HardwareManager.Instance.HasInternetConnection())
			{
				m_LotsMoreText.SetKey("AND_LOTS_MORE");
			}
			else
			{
				m_LotsMoreText.SetKey("REMOVE_ALL_ADS");
			}
		}
	}

	protected override void OnBuyButtonClicked (string packName)
	{
		// The restriction check comes first, so a restricted device gets PURCHASE_RESTRICTED even
		// when offline.
		if (InAppStore.Instance.IsPurchaseRestricted())
		{
			NotifyObservers (PackController.eSubjectNotifications.PURCHASE_RESTRICTED);
		}
		else if (LandanoInternetReachability.Instance.IsInternetReachable)
		{
			base.OnBuyButtonClicked (packName);
		}
		else
		{
			NotifyObservers (PackController.eSubjectNotifications.PURCHASE_FAILED);
		}
	}

	protected override void OnJoinButtonClicked ()
	{
		// Presses are dropped while the flow manager is busy.
		if (FlowManager.Instance.IsBusy) return;

		base.OnJoinButtonClicked();
	}
}
