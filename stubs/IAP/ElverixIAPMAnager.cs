// Stand-in for the in-app billing manager the game calls, ElverixIAPMAnager. There is no store here:
// the manager is not initialised (isInit 0; GenericButton_InApp waits for 2 = ready) and a purchase is
// never paid — the request is only recorded and nothing is granted. Members marked "stand-in only" are
// not plugin API: only a test's own call uses them.
using System;
using System.Collections.Generic;

public static class ElverixIAPMAnager
{
	static readonly List<string> purchaseRequests = new List<string>();

	/// <summary>Billing state; 2 means ready (GenericButton_InApp.mStart waits for it). 0 here: no store.
	/// Only a test's FakeProductListReceived changes it.</summary>
	public static int isInit { get; private set; }

	/// <summary>The store's product list, announced when the store has it (never here: only a test's
	/// FakeProductListReceived).</summary>
	public static event Action<List<IAPProduct>> productListReceivedEvent;

	/// <summary>Asks to buy a consumable product. Unpaid: nothing is granted, no callback follows;
	/// the product id is recorded (PurchaseRequests).</summary>
	public static void PurchaseConsumible(string productId)
	{
		purchaseRequests.Add(productId);
	}

	// ---- Stand-in only (not plugin API) ----

	/// <summary>Stand-in only: every PurchaseConsumible product id, oldest first.</summary>
	public static IList<string> PurchaseRequests { get { return purchaseRequests.AsReadOnly(); } }

	/// <summary>Stand-in only: the store becomes ready (isInit 2) and announces its product list.</summary>
	public static void FakeProductListReceived(List<IAPProduct> products)
	{
		isInit = 2;
		if (productListReceivedEvent != null) productListReceivedEvent(products);
	}

	/// <summary>Stand-in only: back to the starting state (isInit 0, no requests, no listeners).</summary>
	public static void FakeReset()
	{
		isInit = 0;
		productListReceivedEvent = null;
		purchaseRequests.Clear();
	}
}
