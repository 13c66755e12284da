namespace GoogleMobileAds.Api
{
    /// <summary>
    /// Processor for handling in-app purchase initiated from an ad.
    /// </summary>
    public interface IDefaultInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes an in-app purchase.
        /// </summary>
        /// <param name="result">The result of the in-app purchase.</param>
        void ProcessCompletedInAppPurchase(
                IInAppPurchaseResult result);

        /// <summary>
        /// Verifies whether a requested product to purchase is valid.
        /// </summary>
        /// <param name="sku">The id of the product to purchase.</param>
        /// <returns>True if the purchase is valid.</returns>
        bool IsValidPurchase(string sku);

        /// <summary>
        /// PublicKey for base64-encoded public key from Google
        /// Play Console for your application, used to verify purchases on-device.
        /// </summary>
        string AndroidPublicKey { get; }
    }
}
