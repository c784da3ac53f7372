/*
 * Stand-in for the Google Mobile Ads SDK's missing API types: no ad service here. Requests,
 * sizes and event args carry nothing; BannerView runs through src's IBannerClient, which
 * BannerClient below implements; InterstitialAd prints what it shows.
 */
using System;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {
	public class AdRequest {
		public class Builder {
			public AdRequest Build() {
				return new AdRequest();
			}
		}
	}

	public class AdSize {
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdFailedToLoadEventArgs : EventArgs {
		public string Message;
	}

	public class CustomNativeEventArgs : EventArgs {
	}

	public class BannerView {
		IBannerClient client = new BannerClient();

		public BannerView(string adUnitId, AdSize adSize, AdPosition position) {
			client.CreateBannerView(adUnitId, adSize, position);
		}

		public void LoadAd(AdRequest request) {
			client.LoadAd(request);
		}

		public void Show() {
			client.ShowBannerView();
		}

		public void Hide() {
			client.HideBannerView();
		}

		public void Destroy() {
			client.DestroyBannerView();
		}
	}

	/// <summary>An interstitial shows once: after Show it is not loaded until the next LoadAd.</summary>
	public class InterstitialAd {
		string adUnitId;
		bool loaded;

		public InterstitialAd(string adUnitId) {
			this.adUnitId = adUnitId;
		}

		public void LoadAd(AdRequest request) {
			loaded = true;
			Console.WriteLine("[admob] interstitial " + adUnitId + " loaded");
		}

		public bool IsLoaded() {
			return loaded;
		}

		public void Show() {
			if (loaded) {
				loaded = false;
				Console.WriteLine("[admob] interstitial " + adUnitId + " shown");
			}
		}
	}
}

namespace GoogleMobileAds.Common {
	/// <summary>The platform's banner, played here by printing what it does.</summary>
#pragma warning disable 67
	internal class BannerClient : IBannerClient {
		public event EventHandler<EventArgs> OnAdLoaded;
		public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
		public event EventHandler<EventArgs> OnAdOpening;
		public event EventHandler<EventArgs> OnAdClosed;
		public event EventHandler<EventArgs> OnAdLeavingApplication;
		string adUnitId;

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position) {
			this.adUnitId = adUnitId;
			Console.WriteLine("[admob] banner " + adUnitId + " created at " + position);
		}

		public void LoadAd(AdRequest request) {
			Console.WriteLine("[admob] banner " + adUnitId + " loaded");
			if (OnAdLoaded != null) {
				OnAdLoaded(this, EventArgs.Empty);
			}
		}

		public void ShowBannerView() {
			Console.WriteLine("[admob] banner " + adUnitId + " shown");
		}

		public void HideBannerView() {
			Console.WriteLine("[admob] banner " + adUnitId + " hidden");
		}

		public void DestroyBannerView() {
			Console.WriteLine("[admob] banner " + adUnitId + " destroyed");
		}
	}
}
