using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// A store pack: a room whose asset bundle is downloaded once unlocked, the club, or a bundle
/// that unlocks other packs. It can be put on sale for a time window.
/// </summary>
public class DownloadableStoreProduct : UnlockableInAppStoreProduct
{
	private static readonly DateTime EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	private bool m_IsOnSale = false;
	private double m_SaleStartTime = 0;
	private double m_SaleEndTime = 0;

	/// <summary>
	/// A room pack: downloadable.
	/// </summary>
	public DownloadableStoreProduct(string productName, string productId, string title, string description, float price, bool isUnlocked)
		: this(productName, productId, title, description, price, isUnlocked, true, false, false)
	{
	}

	public DownloadableStoreProduct(string productName, string productId, string title, string description, float price, bool isUnlocked,
		bool isDownloadable, bool isMelvaRio, bool isAllPacks, List<string> productsNameToUnlock = null)
		: base(productName, productId, title, description, price, isUnlocked)
	{
		IsDownloadable = isDownloadable;
		IsMelvaRio = isMelvaRio;
		IsAllPacks = isAllPacks;
		ProductsNameToUnlocked = productsNameToUnlock;
		IsDownloaded = IsLocal;
	}

	public bool IsDownloadable { get; private set; }

	public bool IsMelvaRio { get; private set; }

	public bool IsAllPacks { get; private set; }

	public List<string> ProductsNameToUnlocked { get; private set; }

	public bool IsDownloaded { get; set; }

	/// <summary>
	/// Where the pack's asset bundle is stored on the device.
	/// </summary>
	public string LocalDownloadPath
	{
		get { return Path.Combine(Application.persistentDataPath, "Packs/" + ProductName + AssetDownloader.BUNDLE_EXTENSION); }
	}

	/// <summary>
	/// The pack's bundle is already on the device.
	/// </summary>
	public bool IsLocal
	{
		get { return File.Exists(LocalDownloadPath); }
	}

	/// <summary>
	/// Times are seconds since 1970 (UTC); 0 leaves that side of the window open.
	/// </summary>
	public void SetOnSale(bool onSale, double startTime, double endTime)
	{
		m_IsOnSale = onSale;
		m_SaleStartTime = startTime;
		m_SaleEndTime = endTime;
	}

	public bool IsOnSale()
	{
		double now = (DateTime.UtcNow - EPOCH).TotalSeconds;
		return m_IsOnSale && now >= m_SaleStartTime && (m_SaleEndTime <= 0 || now < m_SaleEndTime);
	}
}
