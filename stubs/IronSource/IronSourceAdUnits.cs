// Stand-in for the ironSource SDK's IronSourceAdUnits: the ad unit names init takes.
public class IronSourceAdUnits
{
    public const string REWARDED_VIDEO = "rewardedvideo";
    public const string INTERSTITIAL = "interstitial";
    public const string OFFERWALL = "offerwall";
}
