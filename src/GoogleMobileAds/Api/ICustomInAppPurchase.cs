namespace GoogleMobileAds.Api
{
    /// <summary>
    /// An ICustomInAppPurchase represents an in app purchase request from an ad.
    /// </summary>
    public interface ICustomInAppPurchase
    {
        /// <summary>
        /// Gets the product id associated with the in app purchase.
        /// </summary>
        /// <value>The product id.</value>
        string ProductId { get; }

        /// <summary>
        /// Records the resolution of the in app purchase.
        /// </summary>
        /// <remarks>This method must be called for every in app purchase request</remarks>
        /// <param name="resolution">Resolution.</param>
        void RecordResolution(PurchaseResolutionType resolution);
    }
}
