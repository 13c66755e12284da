namespace GoogleMobileAds.Api
{
    using GoogleMobileAds.Common;

    /// <summary>
    /// The AdView display position.
    /// </summary>
    public enum AdPosition
    {
        /// <summary>
        /// Values are explicit, so reordering the members keeps their numbers.
        /// </summary>
        Top = 0,
        Bottom = 1,
        TopLeft = 2,
        TopRight = 3,
        BottomLeft = 4,
        BottomRight = 5,
    }
}
