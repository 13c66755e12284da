namespace GoogleMobileAds.Common
{
    using System;

    using GoogleMobileAds.Api;

    /// <summary>
    /// Platform client behind an ad loader. It is internal, so only this assembly implements it,
    /// and LoadAd results arrive through its two events.
    /// </summary>
    internal interface IAdLoaderClient
    {
        /// <summary>
        /// Raised when an ad fails to load.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Raised when an custom template ad has loaded.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Loads AdLoader with specified AdRequest.
        /// </summary>
        void LoadAd(AdRequest request);
    }
}
