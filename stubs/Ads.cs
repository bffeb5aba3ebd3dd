// Stand-in for the ad service: it shows no ad. It keeps which banners are up and counts the
// full-screen ads and interstitials asked for, so that a run can print them.
using System.Collections.Generic;

public class AdsScript
{
    public static SortedSet<string> banners = new();
    public static int fullScreenAds;
    public static void ShowTopLeftBanner() => banners.Add("TopLeft");
    public static void RemoveTopLeftBanner() => banners.Remove("TopLeft");
    public static void RemoveTopRightBanner() => banners.Remove("TopRight");
    public static void ShowBottomLeftBanner() => banners.Add("BottomLeft");
    public static void RemoveBottomLeftBanner() => banners.Remove("BottomLeft");
    public static void ShowCenterBanner() => banners.Add("Center");
    public static void RemoveCenterBanner() => banners.Remove("Center");
    public static void ShowAdOnLevelCompleteOrPause() => fullScreenAds++;
}

namespace admob
{
    public class Admob
    {
        static readonly Admob instance = new();
        public static int interstitials;
        public static Admob Instance() => instance;
        public void showInterstitial() => interstitials++;
    }
}
