// Stand-in for the in-app billing plugin's IAPProduct: a store product's description, with the string
// fields GenericButton_InApp reads (productId, title, price, description, currencyCode). Plain data.

/// <summary>A store product as GenericButton_InApp reads it.</summary>
public class IAPProduct
{
	public string productId;
	public string title;
	public string price;
	public string description;
	public string currencyCode;
}
