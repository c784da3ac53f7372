/*
 * Public ads API types: banner placement corners, user gender, in-app purchase processor and
 * result contracts, the one supported native ad type, and purchase outcomes.
 */
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

namespace GoogleMobileAds.Api {
    public enum AdPosition { Top, Bottom, TopLeft, TopRight, BottomLeft, BottomRight };
    public enum Gender { Unknown, Male, Female };


    // Interface for Custom In-App Purchase ids and processing information.
    public interface ICustomInAppPurchaseProcessor {
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }

    /// <summary>
    /// Default purchase flow: decides whether a sku is valid, receives completed results, and
    /// supplies an Android public key.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor {
        void ProcessCompletedInAppPurchase(IInAppPurchaseResult result);
        bool IsValidPurchase(string sku);
        string AndroidPublicKey { get; }
    }

    public interface IInAppPurchaseResult {
        string ProductId { get; }
        /// <summary>
        /// Called on a completed result to finish that purchase.
        /// </summary>
        void FinishPurchase();
    }

    // Interface for encapsulating a Custom In-App Purchase product.
    public interface ICustomInAppPurchase {
        string ProductId { get; }
        void RecordResolution(PurchaseResolutionType resolution);
    }

    // The enum for the types of native ads supported by the Google Mobile Ads SDK.
    public enum NativeAdType { CustomTemplate };

    /// <summary>
    /// Outcome handed to ICustomInAppPurchase.RecordResolution for a custom purchase.
    /// </summary>
    public enum PurchaseResolutionType {
        Failure,
        Success,
        Cancelled,
        InvalidProduct
    };
}
