/*
 * Internal client contracts that platform code implements: an ad loader reporting custom native
 * template ads, a banner with lifecycle events, and access to a native template ad's assets by
 * key.
 */
using GoogleMobileAds.Api;
using System;
using System.Collections.Generic;

namespace GoogleMobileAds.Common {
    // AdLoader client interface.
    internal interface IAdLoaderClient {
        /// <summary>
        /// Exactly one of these events reports each load: a failure, or a loaded custom native
        /// template ad.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        // Loads an ad.
        void LoadAd(AdRequest request);
    }

    /// <summary>
    /// Banner contract: a view is created from an ad unit id, size and screen position, and can be
    /// loaded, shown, hidden and destroyed. Five events report loading, failure, opening, closing
    /// and leaving the app.
    /// </summary>
    internal interface IBannerClient {
        event EventHandler<EventArgs> OnAdLoaded;
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        event EventHandler<EventArgs> OnAdOpening;
        event EventHandler<EventArgs> OnAdClosed;
        event EventHandler<EventArgs> OnAdLeavingApplication;

        void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position);
        void LoadAd(AdRequest request);
        void ShowBannerView();
        void HideBannerView();
        void DestroyBannerView();
    }

    // Interoperation interface for CustomNativeTemplateAd controlling communication between the C# Google Mobile
    // Ads plugin and the native Google Mobile Ads SDKs.
    internal interface ICustomNativeTemplateClient {
        // Gets the ID of the template associated with this ad.
        string GetTemplateId();

        // Gets the byte array data type of the asset.
        byte[] GetImageByteArray(string key);

        // Convenience method to get all available asset names.
        List<string> GetAvailableAssetNames();

        // Gets the text format CustomNativeTemplate asset for the given key.
        string GetText(string key);

        // Is called when an asset has been clicked.
        void PerformClick(string assetName);

        // This method informs the Google Mobile Ads SDK that the ad has been shown to the user.
        void RecordImpression();
    }
}
