// Stand-in for the ad services (the AdMob plug-in's script and the Unity Ads helper): prints the ad it would show.
using System;

public class AdmobScript {
	public static AdmobScript instance = new AdmobScript ();
	public static void BannerTC () => Console.WriteLine ("ad: top banner");
	public static void BannerBC () => Console.WriteLine ("ad: bottom banner");
	public static void Hidee () => Console.WriteLine ("ad: banner hidden");
	public void showInterstitial () => Console.WriteLine ("ad: interstitial");
}

public static class UnityAdsHelper {
	public static void ShowAd () => Console.WriteLine ("ad: video");
}
