// Stand-in for the points (offer wall) and banner SDK bindings. The balance is 0 points; only a
// test's own call sets it. Taking points succeeds when the balance allows and raises
// ACEventHandler's success event, else its failed event. Banner calls are remembered switches.
using System;

public static class TorlafenBinding {
	public static int coins;
	public static bool bannerStopped;

	public static int _TorlafenGetCoinsNum() { return coins; }
	public static void _TorlafenAuthorized() { }
	public static void _TorlafenStopBanner(bool stop) { bannerStopped = stop; }

	public static void _TorlafenMinusCoins(int n) {
		bool ok = coins >= n;
		if (ok) coins -= n;
		ACEventHandler.raiseMinusTokens(ok);
	}
}

// The same points balance under the other SDK name that the store's item list reads.
public static class AlfaBinding {
	public static bool bannerStopped;

	public static int _AlfaGetCoinsNum() { return TorlafenBinding.coins; }
	public static void _AlfaStopBanner(bool stop) { bannerStopped = stop; }
}

public static class ACAndroidAPI {
	public static bool bannerLoaded;
	public static bool bannerDisabled;

	public static void init(string id, string secretKey) { }
	public static void loadBanner() { bannerLoaded = !bannerDisabled; }
	public static void disableBanner() { bannerDisabled = true; bannerLoaded = false; }
}

public static class ACEventHandler {
	public static event Action AM_MINUS_TOKENS_SUCCESS_EVENT;
	public static event Action AM_MINUS_TOKENS_FAILED_EVENT;

	internal static void raiseMinusTokens(bool ok) {
		Action handler = ok ? AM_MINUS_TOKENS_SUCCESS_EVENT : AM_MINUS_TOKENS_FAILED_EVENT;
		if (handler != null) handler();
	}
}
