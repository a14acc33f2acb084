/// <summary>
/// Tracks whether a store product is unlocked and keeps that flag in SaveManager under a
/// per-product key, saving it again on every IsUnlocked assignment.
/// </summary>
public class UnlockableInAppStoreProduct : InAppStoreProduct {
	private const string UNLOCKED = "_UNLOCKED";
	private bool m_IsUnlocked;

	public UnlockableInAppStoreProduct(string productName) : this(productName, string.Empty, string.Empty, string.Empty, 0, false) {
	}
	
	public UnlockableInAppStoreProduct(string productName, string productId, string title, string description, float price, bool isUnlocked) : base(productName, productId, title, description, price) {
		SaveManager.Instance.AddEncryptedKey(GetProductSaveKey());
		if(!isUnlocked) {
			// In this branch the default is 0, so a product with no saved value loads as locked.
			m_IsUnlocked = SaveManager.Instance.Load(GetProductSaveKey(), isUnlocked ? 1 : 0) > 0;
		} else {
			IsUnlocked = true;
		}
	}
	
	public bool IsUnlocked {
		get { return m_IsUnlocked; }
		set { 
			m_IsUnlocked = value;
			SaveManager.Instance.Save(GetProductSaveKey(), m_IsUnlocked ? 1 : 0);
		}
	}
	
	private string GetProductSaveKey() {
		// For product name "Sword" the key is "REAL_STORE_Sword_UNLOCKED".
		return "REAL_STORE_" + ProductName + UNLOCKED;
	}
}
