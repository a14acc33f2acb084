/// <summary>
/// What joining the club gives in the store: the club products are unlocked for members, and a member's
/// purchases are recorded with the club on joining and after each completed purchase.
/// </summary>
public class PackageStoreMelvaRioListener : IObserver
{
	public void Init()
	{
		MelvaRioManager.Instance.melvarioJoinedCallback += OnMelvaRioJoined;
		DownloadableStore.Instance.RegisterObserver(this);

		if (MelvaRioManager.Instance.IsMelvaRioMember)
		{
			UnlockMelvaRioProducts();
		}
	}

	public void OnNotify(ISubject aSubject, object aArgs)
	{
		if (aArgs is DownloadableStore.sTransaction && ((DownloadableStore.sTransaction)aArgs).result == DownloadableStore.States.Purchase_Completed)
		{
			RecordPurchases();
		}
	}

	private void OnMelvaRioJoined()
	{
		UnlockMelvaRioProducts();
		RecordPurchases();
	}

	private void UnlockMelvaRioProducts()
	{
		foreach (DownloadableStoreProduct product in DownloadableStore.Instance.m_StoreProducts.Values)
		{
			if (product.IsMelvaRio && !product.IsUnlocked)
			{
				product.IsUnlocked = true;
			}
		}
	}

	private void RecordPurchases()
	{
		MelvaRioManager.Instance.RecordPurchaseInformationIfMelvaRioMember(DownloadableStore.Instance.GetPurchasedProductsName());
	}
}
