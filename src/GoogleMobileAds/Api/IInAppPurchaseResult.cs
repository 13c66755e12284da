namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Result of an in-app purchase.
    /// </summary>
    public interface IInAppPurchaseResult
    {
        /// <summary>
        /// Gets the product ID associated with the in-app purchase.
        /// </summary>
        /// <value>The product ID.</value>
        string ProductId { get; }

        /// <summary>
        /// Completes an in-app purchase.
        /// </summary>
        void FinishPurchase();
    }
}
