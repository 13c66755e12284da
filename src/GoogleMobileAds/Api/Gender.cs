namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// Used to specify the gender for ad targeting.
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Gender is unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// Gender is Male.
        /// </summary>
        Male = 1,

        /// <summary>
        /// Gender is Female.
        /// </summary>
        Female = 2,
    }
}
