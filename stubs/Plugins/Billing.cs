// Stand-in for the Google Play and Amazon in-app billing plugins. The store is available and every
// purchase answers unpaid: cancelled to an open store screen, failed to the in-game menu. Only a
// test's own call (payNextPurchase) makes the next purchase pay.

public class GooglePlayIABWrapper {
	public static GooglePlayIABWrapper singleton = new GooglePlayIABWrapper();

	bool payNext;
	public string lastProductId;

	public void payNextPurchase() { payNext = true; }

	public bool isStoreAvaible() { return true; }

	// Nothing was bought before, so nothing is restored.
	public void checkRestoredContent() { }

	public void tryToPurchaseItem(string productId) {
		lastProductId = productId;
		bool paid = payNext;
		payNext = false;
		if (StoreGooglePlayCamera.singleton != null) {
			if (paid) StoreGooglePlayCamera.singleton.purchaseSuccessful(productId);
			else StoreGooglePlayCamera.singleton.purchaseCancelled("not paid");
		} else if (InGameMenuScript.singleton != null) {
			if (paid) InGameMenuScript.singleton.purchaseSuccessful();
			else InGameMenuScript.singleton.purchaseFailed("not paid");
		}
	}
}

public class AmazonIAPWrapper {
	public static AmazonIAPWrapper singleton = new AmazonIAPWrapper();

	bool payNext;
	public string lastProductId;

	public void payNextPurchase() { payNext = true; }

	public bool isStoreAvaible() { return true; }

	public void tryToPurchaseItem(string productId) {
		lastProductId = productId;
		bool paid = payNext;
		payNext = false;
		if (StoreAmazonCamera.singleton != null) {
			if (paid) StoreAmazonCamera.singleton.purchaseSuccessful();
			else StoreAmazonCamera.singleton.purchaseCancelled("not paid");
		} else if (InGameMenuScript.singleton != null) {
			if (paid) InGameMenuScript.singleton.purchaseSuccessful();
			else InGameMenuScript.singleton.purchaseFailed("not paid");
		}
	}
}
