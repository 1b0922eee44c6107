namespace Dordevel
{
    /// <summary>
    /// The ad networks, numbered from 0 in NetworksFactory's order; queue tokens name them by these
    /// numbers.
    /// </summary>
    public enum AdNetwork
    {
        Admob,
        DordevelAds,
        UnityAds,
        Vungle,
        Adcolony,
        Tapjoy,
        Facebook,
        Applovin,
        Chartboost,
        IronSource,
        AppNext
    }

    /// <summary>
    /// Ad placements; the values index NetworkSettings' flags (0, 1, 2).
    /// </summary>
    public enum AdPlacement
    {
        Interstitial,
        Rewarded,
        Banner
    }
}
