/*
 * On Start it observes the store and both buttons, sets the buy button from the pack's unlocked
 * state, and only then tells its own observers PACK_READY. OnNotify first lets the base class
 * handle the notification. It then refreshes the buy button on any store notification, or
 * dispatches a button fire to the overridable click handlers.
 */
using System.Collections.Generic;

/// <summary>
/// One pack of the store: its buy button opens the parents' gate with the pack as "Pack", its
/// join button opens the club. Follows the store to keep the buy button off once the pack is
/// unlocked.
/// </summary>
public class PackController : SubjectObserver
{
	public enum eSubjectNotifications
	{
		PACK_READY,
		PURCHASE_INITIATED,
		PURCHASE_FAILED,
		PURCHASE_RESTRICTED,
	}

	public const string BUY_PACK_ACTION_KEY = "BUY_PACK";
	private const string CLUB_EXIT_VIEW = "HOUSE_MENU";

	public string m_ProductName = string.Empty;
	public UIButton m_BuyButton;
	public UIButton m_JoinButton;

	/// <summary>
	/// This is looked up again on each read, by m_ProductName, so it always reflects the store's
	/// current entry.
	/// </summary>
	public DownloadableStoreProduct Pack
	{
		get { return DownloadableStore.Instance.GetProduct(m_ProductName); }
	}

	protected override void Start()
	{
		base.Start();

		DownloadableStore.Instance.RegisterObserver(this);
		if (m_BuyButton != null)
		{
			m_BuyButton.RegisterObserver(this);
			m_BuyButton.SetEnabled(!Pack.IsUnlocked);
		}
		if (m_JoinButton != null)
		{
			m_JoinButton.RegisterObserver(this);
		}

		NotifyObservers(eSubjectNotifications.PACK_READY);
	}

	protected override void OnDestroy()
	{
		// The check means teardown only unregisters from a store instance that already exists.
		if (!DownloadableStore.IsInstanceNull)
		{
			DownloadableStore.Instance.UnregisterObserver(this);
		}
		base.OnDestroy();
	}

	public override void OnNotify(ISubject aSubject, object aArgs)
	{
		base.OnNotify(aSubject, aArgs);

		// Any store notification re-reads the unlocked state, whatever its argument.
		if (aSubject is DownloadableStore)
		{
			if (m_BuyButton != null)
			{
				m_BuyButton.SetEnabled(!Pack.IsUnlocked);
			}
		}
		else if (m_BuyButton != null && m_BuyButton.IsFired(aSubject, aArgs))
		{
			OnBuyButtonClicked(m_ProductName);
		}
		else if (m_JoinButton != null && m_JoinButton.IsFired(aSubject, aArgs))
		{
			OnJoinButtonClicked();
		}
	}

	protected virtual void OnBuyButtonClicked(string packName)
	{
		Dictionary<string, object> parameters = new Dictionary<string, object>();
		// The gate receives this controller, not the product itself, under the pack key.
		parameters.Add(PurchaseVerificationPopupView.PACK_PARAM_KEY, this);
		FlowManager.Instance.TriggerAction(BUY_PACK_ACTION_KEY, parameters);
	}

	protected virtual void OnJoinButtonClicked()
	{
		// When the launch returns false, the player is shown the internet-required message
		// instead.
		if (!MelvaRioManager.Instance.LaunchMelvaRio(CLUB_EXIT_VIEW))
		{
			MelvaRioManager.Instance.TriggerInternetRequiredMessageAction();
		}
	}
}
