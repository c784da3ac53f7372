using System;
using GoogleMobileAds.Api;

/// <summary>
/// One smart banner at the bottom and one interstitial at a time; the ad unit ids are
/// placeholders.
/// </summary>
[Serializable]
public class AdmobUtils {

	const string BannerId = "ca-app-pub-XXX/banner";
	const string InterstitialId = "ca-app-pub-XXX/interstitial";
	const int PLAYS_PER_INTERSTITIAL = 3;

	private static BannerView bannerView;
	private static InterstitialAd interstitial;
	private static int playCount = 0;

	public static void showAdmobBanner() {
		if (bannerView == null) {
			bannerView = new BannerView(BannerId, AdSize.SmartBanner, AdPosition.Bottom);
			bannerView.LoadAd(new AdRequest.Builder().Build());
		}
		bannerView.Show();
	}

	public static bool isInterstitialLoaded() {
		return interstitial != null && interstitial.IsLoaded();
	}

	public static void loadInterstitial() {
		interstitial = new InterstitialAd(InterstitialId);
		interstitial.LoadAd(new AdRequest.Builder().Build());
	}

	/// <summary>
	/// Shows a loaded interstitial, then loads the next one.
	/// </summary>
	public static void showInterstitial() {
		if (isInterstitialLoaded()) {
			interstitial.Show();
			loadInterstitial();
		}
	}

	/// <summary>
	/// Counts its calls and shows the interstitial on every third.
	/// </summary>
	public static void showInterstitialByPlayCount() {
		playCount++;
		if (playCount % PLAYS_PER_INTERSTITIAL == 0) {
			showInterstitial();
		}
	}
}
