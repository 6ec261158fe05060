using GoogleMobileAds.Api;
using WelbeVel;

/// <summary>
/// The ad mediation beside the loading screen: it shows a banner while a load runs.
/// </summary>
public class ChiefMediationHandler : Singleton<ChiefMediationHandler>
{
    public string BannerUnitId = "banner";
    public BannerView bannerView;

    public void RequestBanner()
    {
        if (bannerView != null) bannerView.Destroy();
        bannerView = new BannerView(BannerUnitId, AdSize.Banner, AdPosition.Bottom);
        bannerView.LoadAd(new AdRequest.Builder().Build());
    }

    public void DestroyBanner()
    {
        if (bannerView != null) bannerView.Destroy();
    }
}
