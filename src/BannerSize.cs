/// <summary>
/// Ad sizes for AdView.
/// </summary>
public enum BannerSize
{
    /// <summary>
    /// 320x50 mobile banner.
    /// </summary>
    Banner = 0,

    /// <summary>
    /// 300x250 IAB medium rectangle.
    /// </summary>
    MediumRectangle = 1,

    /// <summary>
    /// 468x60 IAB banner.
    /// </summary>
    IABBanner = 2,

    /// <summary>
    /// 728x90 IAB leaderboard.
    /// </summary>
    Leaderboard = 3,

    /// <summary>
    /// Screen width x 32|50|90 smart banner.
    /// </summary>
    SmartBanner = 4,
}
