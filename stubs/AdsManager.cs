// Stand-in for the ad service, which is not rebuilt here: each call prints one line naming it,
// no ad is shown, and a rewarded video never plays, so it grants nothing.
using System;

public class AdsManager
{
    public static AdsManager Instance { get; } = new AdsManager();

    static void Asked(string call) => Console.WriteLine("ad service: " + call + " (no ads here)");

    public void HideBanner() => Asked("HideBanner");
    public void ShowBannerAtTopRight() => Asked("ShowBannerAtTopRight");
    public void ShowUnityAddAndAdmob() => Asked("ShowUnityAddAndAdmob");
    public void Nativealargedestroy() => Asked("Nativealargedestroy");
    public void Rewardedvideo() => Asked("Rewardedvideo");
    public void ShowInterstitial() => Asked("ShowInterstitial");
    public void LevelQuittt() => Asked("LevelQuittt");
}
