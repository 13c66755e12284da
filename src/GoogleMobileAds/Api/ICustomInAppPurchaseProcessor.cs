namespace GoogleMobileAds.Api
{
    /// <summary>
    /// A ICustomInAppPurchaseProcessor processes in app purchases initiated by an ad.
    /// </summary>
    public interface ICustomInAppPurchaseProcessor
    {
        /// <summary>
        /// Processes an in-app purchase.
        /// </summary>
        /// <param name="purchase">The in-app purchase.</param>
        void ProcessInAppPurchase(ICustomInAppPurchase purchase);
    }
}
