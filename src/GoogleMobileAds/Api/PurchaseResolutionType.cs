namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Different potential options for resolving an in-app purchase.
    /// </summary>
    public enum PurchaseResolutionType
    {
        /// <summary>
        /// An error occurred and the in-app purchase could not be completed.
        /// </summary>
        Failure = 0,

        /// <summary>
        /// The ad has successfully completed an in-app purchase.
        /// </summary>
        Success = 1,

        /// <summary>
        /// The user cancelled the in-app purchase.
        /// </summary>
        Cancelled = 2,

        /// <summary>
        /// The in-app purchase requested is invalid.
        /// </summary>
        InvalidProduct = 3,
    }
}
