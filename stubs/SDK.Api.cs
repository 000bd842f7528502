// Stand-in for the ad-mediation SDK (SDK.Api). No ad server can be reached here: startSDK never
// raises onFinish, and the ad defaults go nowhere. Exit ads count as loaded once loadExitAds was
// called; shown banners and ads are kept where a test can read them.
using System;
using System.Collections.Generic;

namespace SDK.Api
{
    public static class ConstantSdk
    {
        public static SDKControl sdkControl;

        internal static void Reset()
        {
            sdkControl = null;
            BannerAdControl.showing.Clear();
            InterstitialAdControl.shown.Clear();
        }
    }

    public class SDKControl
    {
#pragma warning disable CS0067 // raised only by an ad server
        public event EventHandler onFinish;
#pragma warning restore CS0067
        bool exitAdsLoaded;
        public int exitAdsShown;

        public void setDefaultAdsAllParam(string network, string placementId, int p1, int p2, int p3, int p4, int p5, int p6) { }
        public void setDefaultAds(string name, string network, string placementId, int p1, int p2, int p3, int p4, int p5, int p6) { }
        public void startSDK() { }
        public void loadExitAds() => exitAdsLoaded = true;
        public bool isExitAdsLoad() => exitAdsLoaded;
        public void showExitAds() => exitAdsShown++;
    }

    public class BannerAdControl
    {
        /// <summary>The banners on screen now.</summary>
        public static readonly List<BannerAdControl> showing = new List<BannerAdControl>();

        public void showBanner(int position)
        {
            if (!showing.Contains(this)) showing.Add(this);
        }

        public void hideBanner() => showing.Remove(this);
    }

    public class InterstitialAdControl
    {
        /// <summary>The placements of the interstitial ads shown.</summary>
        public static readonly List<string> shown = new List<string>();
        public void setAdListener() { }
        public void loadAndShowAds(string placement) => shown.Add(placement);
    }
}
