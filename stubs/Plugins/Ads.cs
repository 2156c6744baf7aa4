// Stand-in for the ad SDKs. Banner calls are remembered switches; disableAd stores PlayerPrefs
// "addisabled" = 1, which the game reads.
using UnityEngine;

public static class AdViewer {
	public static bool bannerShown;
	public static bool autoRefreshOn;

	public static void autoRefresh(bool on) { autoRefreshOn = on; }
	public static void showBannerTopCenter() { bannerShown = PlayerPrefs.GetInt("addisabled", 0) == 0; }
	public static void hideBanner() { bannerShown = false; }
	public static void disableAd() { PlayerPrefs.SetInt("addisabled", 1); bannerShown = false; }
}

public class AdManagerAndroid {
	public static AdManagerAndroid singleton = new AdManagerAndroid();

	public bool bannerShown;

	public static void disableAd() { PlayerPrefs.SetInt("addisabled", 1); singleton.bannerShown = false; }
	public void showBanner() { bannerShown = PlayerPrefs.GetInt("addisabled", 0) == 0; }
	public void hideBanner() { bannerShown = false; }
	public void checkBanner(bool show) { if (show) showBanner(); else hideBanner(); }
}
