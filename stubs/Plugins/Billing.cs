// Stand-in for the Google Play and Amazon in-app billing plugins. The store is available and every
// purchase answers unpaid: cancelled to an open store screen, failed to the in-game menu. Only a
// test's own call (payNextPurchase) makes the next purchase pay.

public class BillingStandIn {
	bool payNext;
	public string lastProductId;

	public void payNextPurchase() { payNext = true; }

	public bool isStoreAvaible() { return true; }

	// Whether this purchase is paid; only the one after payNextPurchase is.
	protected bool takePayment(string productId) {
		lastProductId = productId;
		bool paid = payNext;
		payNext = false;
		return paid;
	}

	protected static void answerInGameMenu(bool paid) {
		if (InGameMenuScript.singleton == null) return;
		if (paid) InGameMenuScript.singleton.purchaseSuccessful();
		else InGameMenuScript.singleton.purchaseFailed("not paid");
	}
}

public class GooglePlayIABWrapper : BillingStandIn {
	public static GooglePlayIABWrapper singleton = new GooglePlayIABWrapper();

	// Nothing was bought before, so nothing is restored.
	public void checkRestoredContent() { }

	public void tryToPurchaseItem(string productId) {
		bool paid = takePayment(productId);
		if (StoreGooglePlayCamera.singleton == null) answerInGameMenu(paid);
		else if (paid) StoreGooglePlayCamera.singleton.purchaseSuccessful(productId);
		else StoreGooglePlayCamera.singleton.purchaseCancelled("not paid");
	}
}

public class AmazonIAPWrapper : BillingStandIn {
	public static AmazonIAPWrapper singleton = new AmazonIAPWrapper();

	public void tryToPurchaseItem(string productId) {
		bool paid = takePayment(productId);
		if (StoreAmazonCamera.singleton == null) answerInGameMenu(paid);
		else if (paid) StoreAmazonCamera.singleton.purchaseSuccessful();
		else StoreAmazonCamera.singleton.purchaseCancelled("not paid");
	}
}
