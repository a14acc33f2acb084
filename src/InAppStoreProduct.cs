/// <summary>
/// A product sold through the in-app store, known to the game by its name and to the billing
/// service by its id.
/// </summary>
public class InAppStoreProduct
{
	public InAppStoreProduct(string productName, string productId, string title, string description, float price)
	{
		ProductName = productName;
		ProductId = productId;
	}

	public string ProductName { get; private set; }

	public string ProductId { get; private set; }
}
