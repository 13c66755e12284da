namespace GoogleMobileAds.Api
{
    /// <summary>
    /// The type of native ad.
    /// </summary>
    public enum NativeAdType
    {
        /// <summary>
        /// This type fetches native ads that are 100% built by publishers using the native
        /// ad formats as defined by Google AdMob.
        /// </summary>
        CustomTemplate = 0
    }
}
